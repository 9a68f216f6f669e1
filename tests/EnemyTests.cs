/*
 * Builds a fresh sea world with World.Sea for each check, finds enemy ships and their parts by
 * name, and drives them with direct damage calls and World.Play steps. It then reads back health
 * pools, shown crew figures, sprites, lights, bullet counts and private AI flags. Later traces
 * reuse the damage shares fixed by the first test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules under the enemy jobs: damage, crew, sprites, lights, the engine and the AIs.</summary>
public class EnemyTests
{
    /// <summary>
    /// From pools of 100, a hull hit of 20 takes 20 from the hull and 10 from each of the other
    /// pools. A crew hit takes 20 from the crew, 10 from the sails and nothing from the hull. A
    /// sail hit takes 30 from the sails and 10 from each of the others.
    /// </summary>
    [Theory]
    [InlineData(0, 80, 90, 90)]
    [InlineData(1, 100, 80, 90)]
    [InlineData(2, 90, 90, 70)]
    public void Damage_SplitsByTypeWithTheReducedShare(int type, int hull, int crew, int sails)
    {
        World.Sea(4);
        EnemyHealth enemy = World.Find<EnemyHealth>("DwarfShip");
        enemy.ReceiveDamage(20, type);
        Assert.Equal((hull, crew, sails), (enemy.hullHealth, enemy.crewHealth, enemy.sailHealth));
    }

    [Fact]
    public void Crew_ShowsTheRoundedTenthsKeepsOneWhileAnyLivesAndDisablesElfTurrets()
    {
        // With those shares, 65 leaves the crew at 35, shown as 4 figures, so 3.5 tenths rounds
        // up. Another 33 leaves 2, which is held at one figure, and the last 2 reach 0. The elf
        // ship, at 30 crew, keeps 3 turrets working.
        World.Sea(4);
        EnemyHealth enemy = World.Find<EnemyHealth>("DwarfShip");
        enemy.ReceiveDamage(65, 1);
        Assert.Equal(4, enemy.crewMembers.Count(m => m.GetComponent<SpriteRenderer>().color.a > 0));
        enemy.ReceiveDamage(33, 1);
        Assert.Equal(1, enemy.crewMembers.Count(m => m.GetComponent<SpriteRenderer>().color.a > 0));
        enemy.ReceiveDamage(2, 1);
        Assert.Equal(0, enemy.crewMembers.Count(m => m.GetComponent<SpriteRenderer>().color.a > 0));
        EnemyHealth elf = World.Find<EnemyHealth>("ElfShip");
        elf.ReceiveDamage(70, 1);
        Assert.Equal(3, elf.crewMembers.Count(m => !m.GetComponent<EnemyTurretShip>().destroyed));
    }

    [Fact]
    public void Sprites_FollowTheThirdsOfSailsAndHull()
    {
        // With the first test's shares, 50 to the hull leaves the hull at 50 and the sails at 75.
        // Each 20 sail hit then gives sails 45 and hull 40 (middle third), then sails 15 and hull
        // 30, both under a third. The last 40 empties the sails.
        World.Sea(4);
        EnemyHealth enemy = World.Find<EnemyHealth>("DwarfShip");
        Sprite half = enemy.halfDamagedMediumSails = new Sprite(), damaged = enemy.damagedMediumSails = new Sprite(), none = enemy.noSails = new Sprite();
        Sprite halfHull = enemy.halfDamagedHull = new Sprite(), damagedHull = enemy.fullDamagedHull = new Sprite();
        enemy.ReceiveDamage(50, 0);
        Assert.Same(halfHull, enemy.hull.sprite);
        enemy.ReceiveDamage(20, 2);
        Assert.Same(half, enemy.sails.sprite);
        enemy.ReceiveDamage(20, 2);
        Assert.Same(damaged, enemy.sails.sprite);
        Assert.Same(damagedHull, enemy.hull.sprite);
        enemy.ReceiveDamage(40, 2);
        Assert.Same(none, enemy.sailsShadow.sprite);
    }

    [Fact]
    public void Lights_ShineAtNightOnlyInView()
    {
        ShipHealth ship = World.Sea(4);
        EnemyHealth enemy = World.Find<EnemyHealth>("DwarfShip"), far = World.Find<EnemyHealth>("Broadside");
        World.Play("wait 1");
        Assert.False(enemy.lights.activeSelf);
        World.Play("wait 3000");
        Assert.False(DayNightCycle.day);
        // Night has come by the 3000 wait. The ship is then placed 5 units from this enemy,
        // bringing it into view, while Broadside stays dark.
        World.Put(ship, enemy.transform.position.x + 5, enemy.transform.position.y);
        World.Play("wait 1");
        Assert.True(enemy.lights.activeSelf);
        Assert.False(far.lights.activeSelf);
    }

    [Fact]
    public void Engine_OnceDestroyedDealsFiftyOnlyOnce()
    {
        World.Sea(4);
        EnemyHealth enemy = World.Find<EnemyHealth>("DwarfShip");
        Engine engine = enemy.GetComponentInChildren<Engine>();
        // After three hits the hull is 50, not 0, so the fifty lands only once.
        engine.ReceiveDamage(20);
        Assert.Equal(100, enemy.hullHealth);
        engine.ReceiveDamage(20);
        engine.ReceiveDamage(20);
        Assert.Equal(50, enemy.hullHealth);
    }

    [Fact]
    public void Shoot_FiresAVolleyPerSideThenReloadsOtherTypesOnlyReloadAndThePlayersKeysLeaveThemAlone()
    {
        World.Sea(4);
        EnemyAIShoot broadside = World.Find<EnemyAIShoot>("Broadside"), bow = World.Find<EnemyAIShoot>("DwarfShip");
        // Broadside's first volley gives 3 bullets and its repeat gives none, and the other side
        // adds 3. After the 110 wait, type 4 and the type 1 shot after it add nothing, and the bow
        // ship adds only 1 over two calls. After Alpha2, the other broadside still fires 3, for a
        // total of 10.
        broadside.EnemyShoot(1, true);
        broadside.EnemyShoot(1, true);
        Assert.Equal(3, World.All<BulletScript>().Length);
        broadside.EnemyShoot(1, false);
        Assert.Equal(6, World.All<BulletScript>().Length);
        World.Play("wait 110");
        broadside.EnemyShoot(4, true);
        broadside.EnemyShoot(1, true);
        bow.EnemyShoot(1, true);
        bow.EnemyShoot(1, false);
        Assert.Equal(7, World.All<BulletScript>().Length);
        World.Play("key Alpha2");
        broadside.EnemyShoot(1, false);
        Assert.Equal(10, World.All<BulletScript>().Length);
    }

    [Theory]
    [InlineData("Broadside")]
    [InlineData("ElfShip")]
    [InlineData("DwarfShip")]
    [InlineData("OrcShip")]
    public void AI_BacksOffAnIslandAfterEightSecondsAndStopsWithoutCrew(string name)
    {
        World.Sea(4);
        GameObject ship = GameObject.Find(name);
        MonoBehaviour ai = ship.GetComponents<MonoBehaviour>().First(b => b.GetType().Name.StartsWith("EnemyAI") && !(b is EnemyAIShoot));
        World.Play("wait 250");
        Assert.True(ship.GetComponent<Rigidbody2D>().velocity.magnitude > 0.5f);
        ship.GetComponent<EnemyHealth>().crewHealth = 0;
        World.Play("wait 300");
        Assert.True((bool)World.Field(ai, "withoutCrew"));
        Assert.True(ship.GetComponent<Rigidbody2D>().velocity.magnitude < 0.1f);

        // This world is fresh, and the AI is looked up again by the first half's type. With
        // movementSpeed 0 the ship stays at (23.5, 0), so only time matters, and the 395 and 405
        // waits sit either side of the eight seconds.
        World.Sea(4);
        ship = GameObject.Find(name);
        ai = ship.GetComponents<MonoBehaviour>().First(b => b.GetType() == ai.GetType());
        ai.GetType().GetField("movementSpeed").SetValue(ai, 0f);
        World.Put(ship.transform, 23.5f, 0);
        World.Play("wait 395");
        Assert.False((bool)World.Field(ai, "hitIsle"));
        World.Play("wait 10");
        Assert.True((bool)World.Field(ai, "hitIsle"));
    }
}
