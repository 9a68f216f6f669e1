/*
 * Checks the player ship's rules one at a time with the same World helpers: damage pools, death,
 * elf turrets, damage sprites, repair keys, thrust, ramming, firing and bullets. Each scenario
 * opens a fresh sea with World.Sea and drives it through World.Play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules under the player's ship: health, sailing, ramming and gunnery.</summary>
public class PlayerShipTests
{
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void Damage_TakesThePoolOfItsType(int type)
    {
        // Type 0 hits hull, 1 crew and 2 sails: 30 takes that pool from 90 to 60, leaves the
        // others at 90, and the matching bar shows 60.
        ShipHealth ship = World.Sea(4);
        ship.ReceiveDamage(30, type);
        int[] pools = { ship.hullHealth, ship.crewHealth, ship.sailHealth };
        Assert.Equal(new[] { 90, 90, 90 }.Select((p, i) => i == type ? 60 : p), pools);
        Assert.Equal(60, World.Find<HealthBar>(new[] { "HealthbarHull", "HealthbarCrew", "HealthbarSails" }[type]).Health);
    }

    [Fact]
    public void Death_ComesAtZeroCrewButNeverFromSails()
    {
        ShipHealth ship = World.Sea(4);
        // Emptying the sails leaves the ship alive; 90 crew damage then kills it.
        ship.ReceiveDamage(90, 2);
        Assert.False(ship.dead);
        ship.ReceiveDamage(90, 1);
        Assert.True(ship.dead);
    }

    [Fact]
    public void ElfTurrets_FollowTheCrewAndOnlyLiveOnesFire()
    {
        ShipHealth ship = World.Sea(2);
        // 63 crew damage leaves three turrets undestroyed, and button 0 then spawns one bullet per
        // live turret.
        ship.ReceiveDamage(63, 1);
        Assert.Equal(3, ship.crewMembers.Count(m => !m.GetComponent<PlayerShipTurret>().destroyed));
        World.Play("mouse 0");
        Assert.Equal(3, World.All<BulletScript>().Length);
    }

    [Fact]
    public void Sprites_FollowTheSailStateAndTheThirds()
    {
        ShipHealth ship = World.Sea(4);
        // New sprites are assigned so the checks compare by reference. Sails at 50 of 90 show the
        // half-damaged sprite; hull at 50 is below 60 and shows halfDamagedHull; hull at 20 is
        // below 30 and shows fullDamagedHull.
        Sprite half = ship.halfDamagedFullSails = new Sprite(), halfHull = ship.halfDamagedHull = new Sprite(), damagedHull = ship.fullDamagedHull = new Sprite();
        ship.GetComponent<ShipMovement>().sailState = 3;
        ship.ReceiveDamage(40, 2);
        Assert.Same(half, ship.GetComponent<ShipMovement>().sailSprite.sprite);
        ship.ReceiveDamage(40, 0);
        Assert.Same(halfHull, ship.hull.sprite);
        ship.ReceiveDamage(30, 0);
        Assert.Same(damagedHull, ship.hull.sprite);
    }

    [Fact]
    public void Keys_QHealsAllRPatchesOnlyEmptySailsAndBZPush()
    {
        ShipHealth ship = World.Sea(4);
        ship.ReceiveDamage(30, 0);
        // Q restores the hull to 90; R leaves sails at 10 unchanged and only patches empty sails,
        // from 0 to 20.
        World.Play("key Q");
        Assert.Equal(90, ship.hullHealth);
        ship.sailHealth = 10;
        World.Play("key R");
        Assert.Equal(10, ship.sailHealth);
        ship.sailHealth = 0;
        World.Play("key R");
        Assert.Equal(20, ship.sailHealth);
        // Z for 5 steps pushes along +y, and B for 100 steps pushes along -y.
        World.Play("key Z 5");
        Assert.True(ship.GetComponent<Rigidbody2D>().velocity.y > 0);
        World.Play("key B 100");
        Assert.True(ship.GetComponent<Rigidbody2D>().velocity.y < 0);
    }

    [Fact]
    public void Thrust_DoublesWithAFollowingWindAndTheDwarfEngineDrivesByItsHealth()
    {
        // Compared to 2 decimal places: the orc heading up goes twice as fast as heading down, and
        // a dwarf engine at 50 health doubles the thrust it has at 0.
        Assert.Equal(2, Thrust(4, 1, 90) / Thrust(4, -1, 90), 2);
        Assert.Equal(2, Thrust(1, -1, 50) / Thrust(1, -1, 0), 2);
    }

    /// <summary>The speed after one step from rest, heading up (1) or down (-1) under a north wind.</summary>
    static float Thrust(int race, int heading, int engineHealth)
    {
        ShipHealth ship = World.Sea(race);
        Rigidbody2D body = ship.GetComponent<Rigidbody2D>();
        if (ship.CompareTag("Dwarf"))
        {
            ship.GetComponent<ShipMovement>().engine.engineHealth = engineHealth;
        }
        ship.transform.up = new Vector3(0, heading, 0);
        // One step at realSpeed 10 settles the ship. Velocity is then zeroed, so the second step
        // measures a single push from rest.
        ship.GetComponent<ShipMovement>().realSpeed = 10;
        World.Play("wait 1");
        body.velocity = Vector2.zero;
        World.Play("wait 1");
        return body.velocity.magnitude;
    }

    [Fact]
    public void Ramming_NeedsSpeedHalvesParallelHitsHitsCannonsAnyhowAndHurtsThePlayer()
    {
        ShipHealth ship = World.Sea(4);
        EnemyHealth enemy = World.Find<EnemyHealth>("DwarfShip");
        Rigidbody2D body = ship.GetComponent<Rigidbody2D>();
        // Ramming at speed 1.5 does nothing. The ship is moved away for a step, then a run at
        // speed 5 along the enemy's length takes only 10 hull.
        World.Put(ship, 0, 27.9f);
        body.velocity = new Vector2(0, 1.5f);
        World.Play("wait 5");
        Assert.Equal(100, enemy.hullHealth);
        World.Put(ship, 0, 20);
        World.Play("wait 1");
        World.Put(ship, 0, 27.9f);
        body.velocity = new Vector2(0, 5);
        World.Play("wait 5");
        Assert.Equal(90, enemy.hullHealth);

        // Resting against Cannon1a at zero speed still damages it, leaving 10 health.
        World.Put(ship, 35, 38.5f);
        body.velocity = Vector2.zero;
        World.Play("wait 1");
        Assert.Equal(10, World.Find<CannonHealth>("Cannon1a").health);

        // An orc ship striking the player's side at speed 5 takes the player's hull from 90 to 70.
        ship = World.Sea(4);
        GameObject orc = GameObject.Find("OrcShip");
        World.Put(orc.transform, -2.1f, 0);
        orc.transform.up = Vector3.right;
        orc.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        World.Play("wait 2");
        Assert.Equal(70, ship.hullHealth);
    }

    [Fact]
    public void Gunnery_ASideCannotFireWhileReloadingSwitchingReloadsBothAndBoardingHoldsFire()
    {
        ShipHealth ship = World.Sea(4);
        // A second press of button 1 fires nothing while that side reloads, and button 0 still
        // fires the other side. After Alpha3, both sides reload: nothing fires at 200 steps, and
        // after 110 more, boarding alone holds fire.
        World.Play("mouse 1");
        World.Play("mouse 1");
        Assert.Equal(3, World.All<BulletScript>().Length);
        World.Play("mouse 0");
        Assert.Equal(6, World.All<BulletScript>().Length);
        World.Play("key Alpha3");
        World.Play("wait 200");
        World.Play("mouse 0");
        Assert.Empty(World.All<BulletScript>());
        World.Play("wait 110");
        ship.GetComponent<BoardingScript>().boarding = true;
        World.Play("mouse 0");
        Assert.Empty(World.All<BulletScript>());
        ship.GetComponent<BoardingScript>().boarding = false;
        World.Play("mouse 0");
        Assert.All(World.All<BulletScript>(), bullet => Assert.Equal(2, bullet.type));
        Assert.Equal(3, World.All<BulletScript>().Length);
    }

    [Fact]
    public void Bullets_PassTheirLauncherHitCannonsAndShipsAndExpire()
    {
        ShipHealth ship = World.Sea(4);
        // From (-30, 40), one volley destroys Cannon2b within 40 steps, and after 151 steps every
        // bullet has expired.
        World.Put(ship, -30, 40);
        World.Play("mouse 0");
        World.Play("wait 40");
        Assert.True(World.Find<CannonHealth>("Cannon2b").destroyed);
        World.Play("mouse 1");
        World.Play("wait 151");
        Assert.Empty(World.All<BulletScript>());

        ship = World.Sea(4);
        // Left at (0, 34), the ship loses 5 hull within 30 steps.
        World.Put(ship, 0, 34);
        World.Play("wait 30");
        Assert.Equal(85, ship.hullHealth);
    }
}
