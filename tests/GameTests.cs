/*
 * Builds worlds with World.Sea or World.Load and sets the static cash, coin and city counters
 * directly. It then drives the game with World.Play waits, keys and clicks, and checks health
 * pools, UI values and which objects remain.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules under the shop, the coin repairs, the upgrades and the cities.</summary>
public class GameTests
{
    [Fact]
    public void Shop_SellsAtExactlyThePriceAndRefusesShortCashOrAFullPool()
    {
        ShipHealth ship = World.Sea(4);
        World.Play("wait 10");
        ship.ReceiveDamage(20, 0);
        ShopScript.cash = 40;
        World.Put(ship, -18, 0);
        World.Play("wait 1");
        World.Play("click Shop buyHull 50");
        Assert.Equal(40, ShopScript.cash);
        Assert.Equal(70, ship.hullHealth);
        World.Play("click Shop buyCrew 10");
        Assert.Equal(40, ShopScript.cash);
        Assert.Equal(90, ship.crewHealth);
        World.Play("click Shop buyHull 40");
        Assert.Equal(0, ShopScript.cash);
        Assert.Equal(75, ship.hullHealth);
        Assert.Equal(75, World.Find<UnityEngine.UI.Slider>("HullSlider").value);
    }

    [Fact]
    public void CoinRepairs_TakeACoinAndRepairItsTypeButNothingWithoutOne()
    {
        World.Load(1);
        ShipHealth ship = World.Find<ShipHealth>("Player");
        ship.ReceiveDamage(30, 2);
        ScoreTextScript.coinAmount = 1;
        World.Play("click ShopRepair repair 2");
        Assert.Equal(65, ship.sailHealth);
        Assert.Equal(0, ScoreTextScript.coinAmount);
        World.Play("click UIShop Repair 2");
        World.Play("click ShopRepair repair 2");
        Assert.Equal(65, ship.sailHealth);
        Assert.Equal(0, ScoreTextScript.coinAmount);
        ScoreTextScript.coinAmount = 2;
        World.Play("click UIShop Repair 1");
        World.Play("click ShopRepair repair 1");
        Assert.Equal(90, ship.crewHealth);
        Assert.Equal(90, World.Find<HealthBar>("HealthbarCrew").Health);
        Assert.Equal(0, ScoreTextScript.coinAmount);
    }

    /// <summary>
    /// Each row changes one of speed 70, reload 6 and bullet speed 10: type 2 raises speed to 105,
    /// type 3 cuts reload to 4, and type 4 raises bullet speed to 15. The 30 damage must be filled
    /// back to 90 and the pickup used up.
    /// </summary>
    [Theory]
    [InlineData(2, 105, 6, 10)]
    [InlineData(3, 70, 4, 10)]
    [InlineData(4, 70, 6, 15)]
    public void Upgrade_RaisesItsStatAndFillsHealth(int type, float speed, float reload, float bulletSpeed)
    {
        ShipHealth ship = World.Sea(4);
        ship.ReceiveDamage(30, 0);
        Object.Instantiate(World.Find<HumanHealth>("City" + type).upgrade, ship.transform.position, Quaternion.identity);
        World.Play("wait 1");
        ShipShoot shoot = ship.GetComponent<ShipShoot>();
        Assert.Equal((speed, reload, bulletSpeed), (ship.GetComponent<ShipMovement>().speed, shoot.timeToReload, shoot.bulletSpeed));
        Assert.Equal(90, ship.hullHealth);
        Assert.Empty(World.All<Upgrade>());
    }

    [Fact]
    public void Upgrade_IgnoresUntaggedShipsAndUnknownTypes()
    {
        ShipHealth ship = World.Sea(4);
        ship.gameObject.tag = "Untagged";
        Object.Instantiate(World.Find<HumanHealth>("City1").upgrade, ship.transform.position, Quaternion.identity);
        World.Play("wait 1");
        ship.gameObject.tag = "Human";
        World.Put(ship, 0, 10);
        World.Play("wait 1");
        World.All<Upgrade>()[0].UpgradeType = 5;
        World.Put(ship, 0, 0);
        World.Play("wait 1");
        Assert.Equal(90, ship.maxHullHealth);
        Assert.Single(World.All<Upgrade>());
    }

    [Fact]
    public void Cities_WithoutDefensesFallAtTheFirstCheckCannonsDieOnceAndTwoLeftIsNoWin()
    {
        World.Sea(4);
        HumanHealth city = World.Find<HumanHealth>("City1");
        city.defenses = new CannonHealth[0];
        World.Play("wait 49");
        Assert.True(city);
        World.Play("wait 2");
        Assert.False(city);
        Assert.Equal(3, GameMaster.counterCitiesAlive);
        CannonHealth cannon = World.Find<CannonHealth>("Cannon2a");
        cannon.ReceiveDamage(40);
        cannon.ReceiveDamage(10);
        Assert.True(cannon.destroyed);
        Assert.Equal(-10, cannon.health);
        GameMaster.counterCitiesAlive = 2;
        World.Play("wait 1");
        Assert.Null(GameObject.Find("WinText"));
    }

    [Fact]
    public void Checkpoint_AfterAReloadTheKeptGameMasterRespawnsTheNewShipAndPauses()
    {
        // After the Space key and one step, the ship is looked up again by name. Once killed, it
        // returns at (0, -6) with hull 90.
        ShipHealth ship = World.Sea(4);
        World.Put(ship, 0, -3.95f);
        ship.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
        World.Play("key Space");
        World.Play("wait 1");
        ship = World.Find<ShipHealth>("Player");
        World.Put(ship, 5, 5);
        ship.ReceiveDamage(90, 0);
        World.Play("wait 1");
        Assert.Equal(new Vector2(0, -6), (Vector2)ship.transform.position);
        Assert.Equal(90, ship.hullHealth);
        World.Play("key P");
        Assert.NotNull(GameObject.Find("Pause"));
        World.Play("click GameMaster Unpause");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Money_GoesOnlyToTheShipNamedPlayer()
    {
        World.Sea(4);
        World.Find<EnemyHealth>("DwarfShip").ReceiveDamage(100, 0);
        World.Play("wait 1");
        MoneyScript money = World.All<MoneyScript>()[0];
        World.Put(GameObject.Find("ElfShip").transform, money.transform.position.x, money.transform.position.y);
        World.Play("wait 1");
        Assert.Equal(300, ShopScript.cash);
        Assert.True(money);
    }
}
