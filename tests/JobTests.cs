/*
 * Plays the game's scenes from the outside. Each test loads a scene, drives it with input strings
 * passed to World.Play ("click", "key", "mouse", "wait", "aim"), and then checks component fields,
 * static state and the active scene. World.Sea(n) opens the sea with faction n, using the same
 * 1-based numbers the menu test gives MainMenu.race; Orcs is 3, so World.Sea(3) yields the
 * Orc-tagged ship. MainMenu.race, ShopScript.cash, Host.quitCalled and Time.timeScale are static
 * and shared between tests, so every test begins by loading a scene of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/jobs.md, played through the example's scenes.</summary>
public class JobTests
{
    [Fact]
    public void Menu_ChoosesTheFactionPlaysOnAndQuits()
    {
        World.Load(0);
        // The order of this array fixes the race numbers: entry i must set MainMenu.race to i + 1,
        // so Dwarves is 1 and Humans is 4.
        string[] factions = { "Dwarves", "Elves", "Orcs", "Humans" };
        for (int i = 0; i < 4; i++)
        {
            World.Play("click MainMenu " + factions[i]);
            Assert.Equal(i + 1, MainMenu.race);
        }
        // Scene 0 is reloaded before each check, so every click starts from the menu; the MainMenu
        // and Next objects must both lead to build index 1.
        World.Play("click MainMenu PlayGame");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        World.Load(0);
        World.Play("click Next PlayGame");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        World.Load(0);
        // Quitting is seen through Host.quitCalled, so the process keeps running; the Quit and
        // MainMenu objects are checked separately.
        World.Play("click Quit QuitGame");
        Assert.True(Host.quitCalled);
        World.Load(0);
        World.Play("click MainMenu QuitGame");
        Assert.True(Host.quitCalled);
    }

    [Fact]
    public void Options_FillTheResolutionsAndTakeEffect()
    {
        World.Load(0);
        TMP_Dropdown dropdown = World.Find<TMP_Dropdown>("Resolution");
        // Exactly three resolutions must be listed, smallest first, and the dropdown must start on
        // index 1, which is 1280 x 720.
        Assert.Equal(new[] { "800 x 600", "1280 x 720", "1920 x 1080" }, dropdown.options);
        Assert.Equal(1, dropdown.value);
        // Each string names an object, a method and one argument; index 2 picks 1920 x 1080, which
        // the height check of 1080 confirms.
        World.Play("click Options SetResolution 2");
        World.Play("click Options SetVolume -20");
        World.Play("click Options SetQuality 3");
        World.Play("click Options SetFullscreen false");
        Assert.Equal(1080, Screen.currentResolution.height);
        // The volume is read back from the mixer's exposed "volume" parameter, so SetVolume must
        // store -20 unchanged.
        Assert.Equal(-20, World.Find<OptionsMenu>("Options").AudioMixer.exposed["volume"]);
        Assert.Equal(3, QualitySettings.level);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void GameStart_SpawnsTheChosenShipAndKeepsTheGameMaster()
    {
        // Race 3 is Orcs, so the ship must carry the Orc tag and stand on the GameMaster's orc
        // start point, with no win text or pause overlay yet.
        ShipHealth ship = World.Sea(3);
        GameMaster gm = World.Find<GameMaster>("GameMaster");
        Assert.True(ship.CompareTag("Orc"));
        Assert.Equal(gm.orcStartingPosition.position, ship.transform.position);
        Assert.Null(GameObject.Find("WinText"));
        Assert.Null(GameObject.Find("Pause"));
        // Loading scene 2 again must leave this GameMaster alive; Unity's bool check on a
        // reference turns false once its object is destroyed.
        Host.Load(2);
        Assert.True(gm);
    }

    [Fact]
    public void Sailing_StepsTheSailsRampsTheSpeedTurnsAndStopsWhileShopping()
    {
        ShipHealth ship = World.Sea(4);
        ShipMovement movement = ship.GetComponent<ShipMovement>();
        // Three W presses raise sailState to 3, and the 100-step wait lets realSpeed ramp up into
        // the range of 0.5 to 1.5.
        World.Play("key W");
        World.Play("key W");
        World.Play("key W");
        World.Play("wait 100");
        Assert.Equal(3, movement.sailState);
        Assert.InRange(movement.realSpeed, 0.5f, 1.5f);
        Assert.True(ship.transform.position.y > 0.5f);
        // The camera may trail up to 0.1 below the ship's y, but never pass it.
        Assert.InRange(Camera.main.transform.position.y, ship.transform.position.y - 0.1f, ship.transform.position.y);
        // Holding A for 50 steps turns the bow left, which gives transform.up a negative x.
        World.Play("key A 50");
        Assert.True(ship.transform.up.x < -0.1f);
        // While shopping is set, S must not lower the sail state. Once it is cleared, S lowers it,
        // yet speed stays above 0.1 after 20 steps, so the ship slows gradually.
        movement.shopping = true;
        World.Play("key S");
        Assert.Equal(3, movement.sailState);
        movement.shopping = false;
        World.Play("key S");
        World.Play("wait 20");
        Assert.True(movement.realSpeed > 0.1f);
    }

    [Fact]
    public void Wind_TurnsAtRandomAndTheCompassFollows()
    {
        World.Sea(1);
        // Over 300 steps the static wind direction must move by more than 0.01, and the up vector
        // of the Brujula-tagged object must match it within 0.001.
        Vector3 start = WindScript.windDirection;
        World.Play("wait 300");
        Assert.True(Vector2.Distance(start, WindScript.windDirection) > 0.01f);
        Assert.True(Vector2.Distance(WindScript.windDirection, GameObject.FindGameObjectWithTag("Brujula").transform.up) < 0.001f);
    }

    [Fact]
    public void Gunnery_SwitchesAmmunitionReloadsFiresAndAimsTheElfTurrets()
    {
        World.Sea(4);
        // Alpha2 selects ammunition shown as a blue icon and starts a reload, so 10 steps later
        // the right gauge is only partly filled, between 0.01 and 0.5.
        World.Play("key Alpha2");
        World.Play("wait 10");
        Assert.Equal(Color.blue, World.Find<Image>("Ammo Type").color);
        Assert.InRange(World.Find<Image>("ReloadTimeRight").fillAmount, 0.01f, 0.5f);
        World.Play("wait 300");
        // After the 300-step wait the reload is over; button 1 fires one side, three bullets of
        // type 1, the first moving at (10, 0).
        World.Play("mouse 1");
        World.Play("wait 1");
        BulletScript[] bullets = World.All<BulletScript>();
        Assert.Equal(3, bullets.Length);
        Assert.All(bullets, bullet => Assert.Equal(1, bullet.type));
        Assert.True(Vector2.Distance(new Vector2(10, 0), bullets[0].GetComponent<Rigidbody2D>().velocity) < 0.001f);

        // On the elf ship, every turret in cannons must face +x after the aim at (-5, 0).
        World.Sea(2);
        World.Play("aim -5 0");
        Assert.All(World.Find<ShipShoot>("Player").cannons, turret => Assert.True(turret.transform.right.x > 0.99f));
    }

    [Fact]
    public void PlayerDamage_HidesCrewAndRespawnsAtTheCheckpointAtZeroHull()
    {
        ShipHealth ship = World.Sea(4);
        // 45 crew damage halves the pool of 90. Crew sprites are hidden from the end of the list
        // first, so index 9 becomes transparent while index 0 stays visible.
        ship.ReceiveDamage(45, 1);
        Assert.Equal(45, World.Find<HealthBar>("HealthbarCrew").Health);
        Assert.Equal(0, ship.crewMembers[9].GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1, ship.crewMembers[0].GetComponent<SpriteRenderer>().color.a);
        // 90 hull damage empties the hull. One step later the ship must not be dead; it must be
        // back at the checkpoint (0, -6) with hull and crew both at 90 again.
        ship.ReceiveDamage(90, 0);
        World.Play("wait 1");
        Assert.False(ship.dead);
        Assert.Equal(new Vector2(0, -6), (Vector2)ship.transform.position);
        Assert.Equal(90, ship.hullHealth);
        Assert.Equal(90, ship.crewHealth);
    }

    [Fact]
    public void Ramming_AcrossAnEnemyDealsFullDamage()
    {
        ShipHealth ship = World.Sea(4);
        EnemyHealth enemy = World.Find<EnemyHealth>("DwarfShip");
        // Crossing the DwarfShip head-on at speed 5 takes 20 off its hull of 100; the parallel run
        // in PlayerShipTests takes only 10.
        World.Put(ship, -2.5f, 30);
        ship.transform.up = Vector3.right;
        ship.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        World.Play("wait 10");
        Assert.Equal(80, enemy.hullHealth);
    }

    [Fact]
    public void EnemyAI_PatrolsThenTakesThePlayerWithinAgroDistanceAndFires()
    {
        ShipHealth ship = World.Sea(4);
        EnemyAIMovement ai = World.Find<EnemyAIMovement>("Broadside");
        ElgarAIPrueba elgar = World.Find<ElgarAIPrueba>("Elgar");
        // While the player is far off, the Broadside AI has no enemy and heads with up.x above
        // 0.5, Elgar's angle stays within 40 either side, and the turret ship already targets the
        // player.
        World.Play("wait 100");
        Assert.Null(ai.enemy);
        Assert.True(ai.transform.up.x > 0.5f);
        Assert.InRange(elgar.angle, -40, 40);
        Assert.Same(ship.gameObject, World.All<EnemyTurretShip>()[0].target);
        // Putting the player 6 units to the AI's left must make it the enemy and draw fire within
        // 400 steps.
        World.Put(ship, ai.transform.position.x - 6, ai.transform.position.y);
        World.Play("wait 400");
        Assert.Same(ship.gameObject, ai.enemy);
        Assert.True(ai.hasShoot);

        // In a fresh sea, with the AI turned back to identity and the player 5 right and 2 up, the
        // AI must fire within 60 steps and turn so that up.x ends between -0.5 and 0.
        ship = World.Sea(4);
        ai = World.Find<EnemyAIMovement>("Broadside");
        ai.transform.rotation = Quaternion.identity;
        World.Put(ship, ai.transform.position.x + 5, ai.transform.position.y + 2);
        World.Play("wait 60");
        Assert.True(ai.hasShoot);
        Assert.InRange(ai.transform.up.x, -0.5f, 0);
    }

    [Fact]
    public void EnemyDamage_ABroadsideDamagesByTheBulletType()
    {
        ShipHealth ship = World.Sea(4);
        EnemyHealth enemy = World.Find<EnemyHealth>("Broadside");
        // Within 40 steps, one volley from 25 units away must leave the Broadside with hull 70 and
        // with crew and sails at 85 each.
        World.Put(ship, 25, 0);
        World.Play("mouse 1");
        World.Play("wait 40");
        Assert.Equal(70, enemy.hullHealth);
        Assert.Equal(85, enemy.crewHealth);
        Assert.Equal(85, enemy.sailHealth);
    }

    [Fact]
    public void Loot_SinkingDropsMoneyThatAddsToTheCash()
    {
        ShipHealth ship = World.Sea(4);
        // 100 damage of type 0 sinks the DwarfShip. One step later exactly one MoneyScript exists
        // and the ship is gone; sailing onto the money must bring cash to 400, shown as "400$".
        World.Find<EnemyHealth>("DwarfShip").ReceiveDamage(100, 0);
        World.Play("wait 1");
        MoneyScript money = Assert.Single(World.All<MoneyScript>());
        Assert.Null(GameObject.Find("DwarfShip"));
        World.Put(ship, money.transform.position.x, money.transform.position.y);
        World.Play("wait 1");
        Assert.Equal(400, ShopScript.cash);
        Assert.Equal("400$", World.Find<Text>("Cash").text);
    }

    [Fact]
    public void Shop_OpensOnTheIslandStopsTimeAndSells()
    {
        ShipHealth ship = World.Sea(4);
        // The 20 damage gives the shop something to repair. Placing the ship at (-18, 0) opens the
        // shop, which sets timeScale to 0.
        World.Play("wait 10");
        ship.ReceiveDamage(20, 0);
        World.Put(ship, -18, 0);
        World.Play("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("BG"));
        // Cash drops from 400 to 250, and hull rises from 70 (90 less 20) to 75.
        World.Play("click Shop buyHull 50");
        Assert.Equal(250, ShopScript.cash);
        Assert.Equal(75, ship.hullHealth);
        World.Play("click Shop Unpause");
        Assert.Equal(1, Time.timeScale);
        Assert.False(ship.GetComponent<ShipMovement>().shopping);
        World.Play("click Shop QuitGame");
        Assert.True(Host.quitCalled);
    }

    [Fact]
    public void Cities_FallWhenTheirCannonsAreDestroyedAndTheLastButOneWins()
    {
        World.Sea(4);
        // A city falls once every cannon in its defenses takes 30. After 60 steps the city is
        // gone, its CityText appears, the counter drops from 3 by one per city, and one more
        // Upgrade exists.
        for (int i = 1; i <= 3; i++)
        {
            HumanHealth city = World.Find<HumanHealth>("City" + i);
            foreach (CannonHealth cannon in city.defenses)
            {
                cannon.ReceiveDamage(30);
            }
            World.Play("wait 60");
            Assert.False(city);
            Assert.NotNull(GameObject.Find("CityText" + i));
            Assert.Equal(4 - i, GameMaster.counterCitiesAlive);
            Assert.Equal(i, World.All<Upgrade>().Length);
        }
        // WinText is expected after the loop, once the counter has dropped to 1.
        Assert.NotNull(GameObject.Find("WinText"));
    }

    [Fact]
    public void Upgrades_DoubleTheHealthOfTheShipThatSailsOverThem()
    {
        ShipHealth ship = World.Sea(4);
        foreach (CannonHealth cannon in World.Find<HumanHealth>("City1").defenses)
        {
            cannon.ReceiveDamage(30);
        }
        World.Play("wait 60");
        // City1's fall drops a single Upgrade; sailing over it raises the hull maximum and current
        // value from 90 to 180 and removes the pickup.
        Upgrade upgrade = Assert.Single(World.All<Upgrade>());
        World.Put(ship, upgrade.transform.position.x, upgrade.transform.position.y);
        World.Play("wait 1");
        Assert.Equal(180, ship.maxHullHealth);
        Assert.Equal(180, ship.hullHealth);
        Assert.False(upgrade);
    }

    [Fact]
    public void Pause_StopsTimeUntilUnpaused()
    {
        ShipHealth ship = World.Sea(4);
        // P stops time and shows Pause. Unpausing takes two clicks, Unpause on GameMaster and
        // hiding Pause, and it must leave shopping false.
        World.Play("key P");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("Pause"));
        World.Play("click GameMaster Unpause");
        World.Play("click Pause SetActive false");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("Pause"));
        Assert.False(ship.GetComponent<ShipMovement>().shopping);
    }

    [Fact]
    public void Harbour_RocksHitTheShipCoinsRepairAndTheMouthLeadsToTheSea()
    {
        World.Load(1);
        // The race is set only after scene 1 loads, and the player ship is found by name.
        MainMenu.race = 4;
        ShipHealth ship = World.Find<ShipHealth>("Player");
        // After 160 steps crew must be 80 and every RockDamage gone; the Coins text must read 3.
        World.Play("wait 160");
        Assert.Equal(80, ship.crewHealth);
        Assert.Empty(World.All<RockDamage>());
        Assert.Equal("3", World.Find<Text>("Coins").text);
        // Repair 1 spends one coin, 3 to 2, and raises crew from 80 to 85.
        World.Play("click UIShop Repair 1");
        Assert.Equal(85, ship.crewHealth);
        Assert.Equal(2, ScoreTextScript.coinAmount);
        World.Play("key D 20");
        Assert.True(ship.transform.position.x > 1);
        // The Arrow's up must match the unit vector from the ship to Pointer within 0.01.
        Vector3 toPointer = (GameObject.Find("Pointer").transform.position - ship.transform.position).normalized;
        Assert.True(Vector2.Distance(toPointer, GameObject.Find("Arrow").transform.up) < 0.01f);
        // Holding W for 120 steps must load build index 2.
        World.Play("key W 120");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Checkpoint_TakesTheGameMastersPositionAndSpaceOnEnteringOrInsideReloads()
    {
        ShipHealth ship = World.Sea(4);
        // The checkpoint sits at (0, -6), the same point the player respawns at in PlayerDamage.
        Assert.Equal(new Vector2(0, -6), (Vector2)GameObject.Find("Checkpoint").transform.position);
        // Moving down from y -3.95 enters the checkpoint, and Space then replaces this ship with a
        // new Player object.
        World.Put(ship, 0, -3.95f);
        ship.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
        World.Play("key Space");
        Assert.False(ship);
        Assert.NotNull(GameObject.Find("Player"));

        // The second case starts inside the checkpoint at (0, -5); after 5 steps, Space must again
        // destroy the ship.
        ship = World.Sea(4);
        World.Put(ship, 0, -5);
        World.Play("wait 5");
        World.Play("key Space");
        Assert.False(ship);
    }

    [Fact]
    public void HealthBar_StaysWithinZeroAndMaxAndFillsItsImage()
    {
        World.Sea(4);
        HealthBar bar = World.Find<HealthBar>("HealthbarHull");
        // 90 less 100 clamps to 0, adding 45 gives a fill of 45 / 90 = 0.5, and adding 100 more
        // clamps at the maximum of 90.
        bar.SubstractHealth(100);
        Assert.Equal(0, bar.Health);
        bar.AddHealth(45);
        Assert.Equal(0.5f, bar.GetComponent<Image>().fillAmount);
        bar.AddHealth(100);
        Assert.Equal(90, bar.Health);
    }
}
