/*
 * Fills Host.scenes with three builder methods in build-index order (Menu, Harbour, Sea), and each
 * one creates its scene's objects from scratch. Make and Collider lay out named, tagged objects at
 * world positions. Ship, Enemy, Crew and Cannons assemble ships whose child order the scripts rely
 * on. Set writes fields through reflection where the scripts keep them private. Templates such as
 * bullets, effects, money and upgrades are made like any other object and passed through
 * Host.Prefab before being stored in the scripts' fields.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The build list, built in code: 0 Menu, 1 Harbour, 2 Sea. Values the inspector would hold are set
/// here, private [SerializeField] ones too; missing art is a blank Sprite.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Clearing first lets Register run again without doubling the list; the add order is the
        // build index that Program.sceneNames follows.
        Host.scenes.Clear();
        Host.scenes.Add(Menu);
        Host.scenes.Add(Harbour);
        Host.scenes.Add(Sea);
    }

    static void Menu()
    {
        // Camera.main searches for the MainCamera tag, so each scene gives its camera that tag.
        Make("Main Camera", 0, 0, null, "MainCamera").AddComponent<Camera>();
        Make("MainMenu", 0, 0).AddComponent<MainMenu>();
        Make("Quit", 0, 0).AddComponent<Quit>();
        Make("Next", 0, 0).AddComponent<Next>();
        OptionsMenu options = Make("Options", 0, 0).AddComponent<OptionsMenu>();
        options.AudioMixer = new AudioMixer();
        // The mixer's SetFloat only changes names that are already exposed, so volume must be
        // present from the start; the screen text also reads it directly.
        options.AudioMixer.exposed["volume"] = 0;
        options.ResolutionDropdown = Make("Resolution", 0, 0, options.transform).AddComponent<TMP_Dropdown>();
    }

    static void Harbour()
    {
        Make("Main Camera", 0, 0, null, "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -14);
        Hud();
        // No script adds coins; the harbour starts with three so that its repair buttons can be tried.
        ScoreTextScript.coinAmount = 3;
        GameObject ship = Ship("Human");
        // Player replaces the faction tag Human that Ship set.
        ship.tag = "Player";
        ship.AddComponent<MoveScript>();
        for (int i = 0; i < 3; i++)
        {
            // Three rocks start at x -8 with y = 3i - 3, so at -3, 0 and 3, moving right at 4
            // units a second; each takes its index as type 0, 1 or 2.
            GameObject rock = Make("Rock", -8, 3 * i - 3);
            rock.AddComponent<Rigidbody2D>().velocity = new Vector2(4, 0);
            Collider(rock, 0.5f, false);
            RockDamage damage = rock.AddComponent<RockDamage>();
            damage.damage = 10;
            damage.type = i;
            damage.rock = rock;
        }
        // Pointer carries only its tag and sits at (0, 12), the same spot as the HarbourMouth
        // trigger below.
        Make("Pointer", 0, 12, null, "Pointer");
        Make("Arrow", 0, -4).AddComponent<point>();
        Make("Coins", 0, 0).AddComponent<Text>().gameObject.AddComponent<ScoreTextScript>();
        Make("UIShop", 0, 0).AddComponent<UI_Shop>();
        // The repair script's Ship field is the player ship made above.
        Make("ShopRepair", 0, 0).AddComponent<shop>().Ship = ship;
        Collider(Make("HarbourMouth", 0, 12), 2, true).gameObject.AddComponent<SceneTransition>();
    }

    static void Sea()
    {
        Make("Main Camera", 0, 0, null, "MainCamera").AddComponent<Camera>();
        Hud();
        // Program prints Brujula's RectTransform as the compass.
        Make("Brujula", 0, 0, null, "Brujula").AddComponent<RectTransform>();
        Make("Cash", 0, 0, null, "Cash").AddComponent<Text>();
        GameObject winText = Make("WinText", 0, 0);
        winText.AddComponent<Text>().text = "You win!";
        // Program reports a Quit on an object named Pause as the open pause menu, so this name
        // matters.
        GameObject pause = Make("Pause", 0, 0);
        pause.AddComponent<Quit>();

        GameMaster gm = Make("GameMaster", 0, 0, null, "GM").AddComponent<GameMaster>();
        // There is one template per faction, and all four starting positions are the same Start
        // transform at the origin.
        gm.dwarfPrefab = Host.Prefab(Ship("Dwarf"));
        gm.elvePrefab = Host.Prefab(Ship("Elve"));
        gm.orcPrefab = Host.Prefab(Ship("Orc"));
        gm.humanPrefab = Host.Prefab(Ship("Human"));
        gm.dwarfStartingPosition = gm.elveStartingPosition = gm.orcStartingPosition = gm.humanStartingPosition = Make("Start", 0, 0).transform;
        gm.winText = winText;
        gm.lastCheckPointPos = new Vector2(0, -6);
        Collider(Make("Checkpoint", 0, 0), 1, true).gameObject.AddComponent<PlayerPos>();

        ShopScript shop = Make("Shop", 0, 0).AddComponent<ShopScript>();
        // BG is tagged Shop and holds both sliders; Program reports the shop as open while BG
        // itself is active.
        GameObject bg = Make("BG", 0, 0, shop.transform, "Shop");
        shop.hullSlider = Make("HullSlider", 0, 0, bg.transform).AddComponent<Slider>();
        shop.crewSlider = Make("CrewSlider", 0, 0, bg.transform).AddComponent<Slider>();
        // The shop island is a trigger of radius 2 at (-20, 0) with its own AudioSource.
        GameObject shopIsland = Make("ShopIsland", -20, 0);
        shopIsland.AddComponent<AudioSource>();
        Collider(shopIsland, 2, true).gameObject.AddComponent<ShopGameObject>();

        GameObject wind = Make("Wind", 0, 0);
        Rigidbody2D windBody = wind.AddComponent<Rigidbody2D>();
        windBody.mass = 0.01f;
        windBody.angularDrag = 1;
        WindScript windScript = wind.AddComponent<WindScript>();
        windScript.time = 1;
        windScript.repeatRate = 2;
        Make("DayNight", 0, 0).AddComponent<DayNightCycle>();

        for (int i = 1; i <= 4; i++)
        {
            // Cities go to the four corners: i = 1 gives (40, 40), 2 gives (-40, 40), 3 gives (40,
            // -40) and 4 gives (-40, -40).
            float x = i % 2 == 0 ? -40 : 40, y = i > 2 ? -40 : 40;
            HumanHealth city = Collider(Make("City" + i, x, y), 3, false).gameObject.AddComponent<HumanHealth>();
            city.MaxCityHealth = 100;
            city.WinText = Make("CityText" + i, 0, 0);
            city.WinText.AddComponent<Text>().text = "City " + i + " taken";
            city.defenses = new CannonHealth[2];
            for (int j = 0; j < 2; j++)
            {
                // Each city gets two cannons named with a letter from 'a' + j, so City1 has
                // Cannon1a at x - 5 and Cannon1b at x + 5. Both are tagged Human, each is a solid
                // circle of radius 1, and each has max health 30.
                city.defenses[j] = Collider(Make("Cannon" + i + (char)('a' + j), x - 5 + 10 * j, y, null, "Human"), 1, false).gameObject.AddComponent<CannonHealth>();
                city.defenses[j].maxHealth = 30;
                city.defenses[j].FX = Fx();
            }
            // Each city holds an upgrade template whose UpgradeType is the city's number, 1 to 4.
            GameObject upgrade = city.upgrade = Host.Prefab(Make("Upgrade" + i, 0, 0));
            Collider(upgrade, 1, true).gameObject.AddComponent<Upgrade>().UpgradeType = i;
        }
        Collider(Make("Island", 20, 0, null, "Isle"), 3, false);
        Collider(Make("Island", -20, 20, null, "Isle"), 3, false);

        // Only the Human broadside ship gets side cannons; the other enemies are built with
        // sideShoot false.
        EnemyAIMovement broadside = Enemy("Broadside", "Human", 30, 0, true).AddComponent<EnemyAIMovement>();
        Patrol(broadside, 30, 0);
        broadside.combatDistance = 8;
        broadside.compensateCombat = 20;
        EnemyAIMovementElves elves = Enemy("ElfShip", "Elve", -30, 0, false).AddComponent<EnemyAIMovementElves>();
        Patrol(elves, -30, 0);
        elves.combatDistance = 8;
        GameObject dwarfShip = Enemy("DwarfShip", "Dwarf", 0, 30, false);
        // Make places the engine at world (0, 28.5) after parenting it, so it sits 1.5 below the
        // dwarf ship's centre at (0, 30).
        Engine engine = Collider(Make("Engine", 0, 28.5f, dwarfShip.transform), 0.5f, false).gameObject.AddComponent<Engine>();
        engine.engineMaxHealth = 30;
        engine.FX = Fx();
        EnemyAIDwarfs dwarfs = dwarfShip.AddComponent<EnemyAIDwarfs>();
        Patrol(dwarfs, 0, 30);
        dwarfs.combatDistance = 8;
        GameObject orcShip = Enemy("OrcShip", "Orc", 0, -30, false);
        // The orc ship gets no combatDistance and rams with the same CollisionDamage values as the
        // player ships.
        Patrol(orcShip.AddComponent<EnemyAIOrcs>(), 0, -30);
        Ram(orcShip.AddComponent<CollisionDamage>());

        GameObject elgar = Make("Elgar", 10, -10);
        ElgarAIPrueba elgarAI = elgar.AddComponent<ElgarAIPrueba>();
        elgarAI.rb = elgar.AddComponent<Rigidbody2D>();
        elgarAI.rb.mass = 0.1f;
    }

    /// <summary>The HUD that ShipHealth and ShipShoot look up by name.</summary>
    static void Hud()
    {
        foreach (string bar in new[] { "HealthbarHull", "HealthbarCrew", "HealthbarSails" })
        {
            GameObject healthBar = Make(bar, 0, 0);
            // HealthBarImage is not public, so it goes through Set; the bar's Image is on the same
            // object.
            Set(healthBar.AddComponent<HealthBar>(), "HealthBarImage", healthBar.AddComponent<Image>());
        }
        foreach (string image in new[] { "Ammo Type", "ReloadTimeLeft", "ReloadTimeRight" })
        {
            Make(image, 0, 0).AddComponent<Image>();
        }
    }

    /// <summary>
    /// A faction ship as the scripts index it: 0 sails, 1 their shadow, 2 hull, 3 Culo, 4 Right, 5
    /// Left, 6 cannons, 7 crew (on the elf ship turrets, which are its cannons), 8 the dwarf engine.
    /// </summary>
    static GameObject Ship(string faction)
    {
        GameObject ship = Make(faction + "Ship", 0, 0, null, faction);
        Rigidbody2D body = ship.AddComponent<Rigidbody2D>();
        body.drag = 1;
        Collider(ship, 1, false);
        ship.AddComponent<AudioSource>();
        ShipMovement movement = ship.AddComponent<ShipMovement>();
        ShipHealth health = ship.AddComponent<ShipHealth>();
        ShipShoot shoot = ship.AddComponent<ShipShoot>();
        ship.AddComponent<BoardingScript>();
        CollisionDamage ramming = ship.AddComponent<CollisionDamage>();

        // Children are made in the index order listed above, so inserting a child earlier shifts
        // every later index the scripts use.
        GameObject sails = Make("Sails", 0, 0, ship.transform);
        sails.AddComponent<AudioSource>();
        movement.sails = sails;
        health.sails = sails.AddComponent<SpriteRenderer>();
        movement.sailsShadow = health.shadowSails = Make("SailsShadow", 0, 0, ship.transform).AddComponent<SpriteRenderer>();
        health.hull = Make("Hull", 0, 0, ship.transform).AddComponent<SpriteRenderer>();
        Make("Culo", 0, -1.5f, ship.transform);
        Collider(Make("Right", 1.5f, 0, ship.transform, "Right"), 0.5f, true);
        Collider(Make("Left", -1.5f, 0, ship.transform, "Left"), 0.5f, true);
        GameObject cannons = Make("Cannons", 0, 0, ship.transform);
        GameObject crew = Make("Crew", 0, 0, ship.transform);
        // On the elf ship the ten turrets are the only guns. Other factions get no guns from the
        // crew, plus three cannons per side, six in all.
        List<GameObject> guns = Crew<PlayerShipTurret>(crew, faction == "Elve");
        if (faction != "Elve")
        {
            guns.AddRange(Cannons(cannons, 3));
        }
        if (faction == "Dwarf")
        {
            // Only the dwarf gets an engine, as child 8, at (0, -1) with max health 50.
            movement.engine = Make("Engine", 0, -1, ship.transform).AddComponent<Engine>();
            movement.engine.engineMaxHealth = 50;
            movement.engine.gameObject.AddComponent<AudioSource>();
        }

        movement.rotationSpeed = 20;
        movement.compensate = 5;
        health.maxHullHealth = health.hullHealth = 90;
        health.maxCrewHealth = health.crewHealth = 90;
        health.maxSailHealth = health.sailHealth = 90;
        health.sailsClips = new[] { new AudioClip(), new AudioClip() };
        // Each line shares one blank Sprite across its fields, so three Sprite objects cover every
        // sail and hull state.
        health.fullSails = health.halfDamagedFullSails = health.damagedFullSails = new Sprite();
        health.mediumSails = health.halfDamagedMediumSails = health.damagedMediumSails = new Sprite();
        health.noSails = health.hullRepaired = health.halfDamagedHull = health.fullDamagedHull = new Sprite();
        shoot.sideShoot = faction != "Elve";
        shoot.cannons = guns.ToArray();
        // Ten per side on the elf ship matches its ten turrets; the other factions use three a
        // side.
        shoot.cannonNumberPerSide = faction == "Elve" ? 10 : 3;
        shoot.bulletSpeed = 10;
        shoot.FX = Fx();
        // The bullet fields are private, so they go through Set; player bullets of types 0, 1 and
        // 2 deal 10 damage, enemy ones 5.
        Set(shoot, "bullet", Bullet(0, 10));
        Set(shoot, "bulletChained", Bullet(1, 10));
        Set(shoot, "bulletShrapnel", Bullet(2, 10));
        Ram(ramming);
        return ship;
    }

    /// <summary>
    /// Every faction ship and the orc enemy use these values, so ramming is tuned in one place.
    /// </summary>
    static void Ram(CollisionDamage ramming)
    {
        ramming.damage = 20;
        ramming.minimumVelocityThresHold = 2;
        ramming.degrees = 0.5f;
        ramming.FX = Fx();
    }

    /// <summary>
    /// An enemy ship as EnemyHealth reads it: crew under child 5, or under child 2 on the elf ship,
    /// where each crew member is a turret and one of its cannons.
    /// </summary>
    static GameObject Enemy(string name, string faction, float x, float y, bool sideShoot)
    {
        // The ship is built at the origin and moved to (x, y) only at the end, so every child is
        // laid out from (0, 0).
        GameObject ship = Make(name, 0, 0, null, faction);
        ship.AddComponent<Rigidbody2D>().drag = 1;
        Collider(ship, 1, false);
        EnemyHealth health = ship.AddComponent<EnemyHealth>();
        EnemyAIShoot shoot = ship.AddComponent<EnemyAIShoot>();
        bool elf = faction == "Elve";
        health.sails = Make("Sails", 0, 0, ship.transform).AddComponent<SpriteRenderer>();
        health.sailsShadow = Make("SailsShadow", 0, 0, ship.transform).AddComponent<SpriteRenderer>();
        // Non-elf crew is made loose and parented only after Hull, Lights and Cannons exist, which
        // puts it at child 5. On the elf ship it is made under the ship straight away and lands at
        // child 2.
        GameObject crew = Make("Crew", 0, 0, elf ? ship.transform : null);
        health.hull = Make("Hull", 0, 0, ship.transform).AddComponent<SpriteRenderer>();
        health.lights = Make("Lights", 0, 0, ship.transform);
        GameObject cannons = Make("Cannons", 0, 0, ship.transform);
        if (!elf)
        {
            crew.transform.parent = ship.transform;
        }
        List<GameObject> guns = Crew<EnemyTurretShip>(crew, elf);
        if (sideShoot)
        {
            guns.AddRange(Cannons(cannons, 3));
        }
        else if (!elf)
        {
            // Ships without side cannons, other than the elf, get one bow gun at (0, 1) turned -90
            // degrees. Its right then points along -y, so firing along -right, as the left cannons
            // do, goes along +y, the ship's up.
            GameObject bow = Make("Bow", 0, 1, cannons.transform);
            bow.transform.rotation = Quaternion.Euler(0, 0, -90);
            bow.AddComponent<AudioSource>();
            guns.Add(bow);
        }
        // Only the maximums are set here; current health values are not.
        health.maxHullHealth = health.maxCrewHealth = health.maxSailHealth = 100;
        health.damageReduction = 2;
        health.noSails = health.halfDamagedMediumSails = health.damagedMediumSails = new Sprite();
        health.hullRepaired = health.halfDamagedHull = health.fullDamagedHull = new Sprite();
        health.money = Host.Prefab(Make("Money", 0, 0));
        MoneyScript money = Collider(health.money, 1, true).gameObject.AddComponent<MoneyScript>();
        money.moneyAmount = 100;
        money.FX = Fx();
        Set(shoot, "sideShoot", sideShoot);
        shoot.cannons = guns.ToArray();
        // The broadside fires three a side. The others count all their guns as one side: ten
        // turrets on the elf ship, one bow gun on the dwarf and orc ships.
        shoot.cannonNumberPerSide = sideShoot ? 3 : guns.Count;
        shoot.bulletSpeed = 8;
        shoot.FX = Fx();
        Set(shoot, "bullet", Bullet(0, 5));
        Set(shoot, "bulletChained", Bullet(1, 5));
        Set(shoot, "bulletShrapnel", Bullet(2, 5));
        ship.transform.position = new Vector3(x, y, 0);
        return ship;
    }

    /// <summary>
    /// Ten crew members; on an elf ship each is a turret, with its sprite on a child, and these are
    /// returned as the ship's cannons.
    /// </summary>
    static List<GameObject> Crew<T>(GameObject crew, bool turrets) where T : Component, new()
    {
        // Members are named Crew0 to Crew9. Without turrets the returned list stays empty, and
        // each member carries its own SpriteRenderer.
        List<GameObject> guns = new List<GameObject>();
        for (int i = 0; i < 10; i++)
        {
            GameObject member = Make("Crew" + i, 0, 0, crew.transform);
            if (turrets)
            {
                member.AddComponent<T>();
                member.AddComponent<AudioSource>();
                Make("Sprite", 0, 0, member.transform).AddComponent<SpriteRenderer>();
                guns.Add(member);
            }
            else
            {
                member.AddComponent<SpriteRenderer>();
            }
        }
        return guns;
    }

    /// <summary>Left cannons fire along -right, to port; the right ones are turned to starboard.</summary>
    static List<GameObject> Cannons(GameObject parent, int perSide)
    {
        List<GameObject> cannons = new List<GameObject>();
        for (int side = 0; side < 2; side++)
        {
            for (int i = 0; i < perSide; i++)
            {
                // Side 0 is the left at x -0.8 and side 1 the right at x 0.8, rotated 180 degrees.
                // Per side y = 0.5i - 0.5, so three cannons sit at -0.5, 0 and 0.5, and the list
                // holds the left ones first.
                GameObject cannon = Make("Cannon", side == 0 ? -0.8f : 0.8f, i * 0.5f - 0.5f, parent.transform);
                cannon.transform.rotation = Quaternion.Euler(0, 0, side * 180);
                cannon.AddComponent<AudioSource>();
                cannons.Add(cannon);
            }
        }
        return cannons;
    }

    static void Patrol(MonoBehaviour ai, float x, float y)
    {
        // There are three waypoints around (x, y): 10 to the right, 10 above and 10 to the left.
        Set(ai, "ck1", Make("Waypoint", x + 10, y));
        Set(ai, "ck2", Make("Waypoint", x, y + 10));
        Set(ai, "ck3", Make("Waypoint", x - 10, y));
        // These values are float literals because FieldInfo.SetValue does not convert: a boxed int
        // 12 on a float field would throw ArgumentException.
        Set(ai, "agroDistance", 12f);
        Set(ai, "movementSpeed", 1f);
        Set(ai, "rotationSpeed", 20f);
        Set(ai, "compensate", 20f);
        Set(ai, "offset", 30f);
    }

    static GameObject Bullet(int type, int damage)
    {
        // The bullet template is tagged Bullet and has a solid collider of radius 0.2.
        GameObject bullet = Host.Prefab(Make("Bullet", 0, 0, null, "Bullet"));
        bullet.AddComponent<Rigidbody2D>();
        Collider(bullet, 0.2f, false);
        BulletScript script = bullet.AddComponent<BulletScript>();
        script.type = type;
        script.damage = damage;
        return bullet;
    }

    static GameObject Fx() => Host.Prefab(Make("FX", 0, 0));

    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        // Parenting comes before the position, so x and y are world coordinates whatever the
        // parent.
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static CircleCollider2D Collider(GameObject target, float radius, bool trigger)
    {
        CircleCollider2D collider = target.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return collider;
    }

    /// <summary>Sets a field as the inspector does, private [SerializeField] ones included.</summary>
    static void Set(object target, string field, object value)
    {
        // A misspelt name makes GetField return null, and the call then throws
        // NullReferenceException. Private fields declared on a base class are not found.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
