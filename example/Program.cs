/*
 * Drives the game from standard input. Once the scene list is filled and scene 0 is loaded, Main
 * reads one command per line. Play parses each command into a key, mouse, aim, wait or click call
 * on Host, and the screen is printed again unless Play returned a message. Click acts like a UI
 * event: it finds an active object by name and invokes a public method on one of its components
 * through reflection. Show builds the screen from one Describe line per known component of each
 * active object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity would play: loads scene 0, then reads one command a line (click,
/// key, mouse, aim, wait, quit) and prints the screen after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Show indexes this by the active scene's build index, so the order must match the order in
    /// which Scenes.Register adds the builders.
    /// </summary>
    static readonly string[] sceneNames = { "Menu", "Harbour", "Sea" };

    public static void Main()
    {
        // The scene list has to be filled before scene 0 is asked for by index.
        Scenes.Register();
        Host.Load(0);
        Host.Run(1);
        Console.WriteLine(Show());
        string line;
        // Input stops at the end of the stream, on a line that trims to quit, or once a script has
        // called Application.Quit, which sets quitCalled.
        while (!Host.quitCalled && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string said;
            try
            {
                // RemoveEmptyEntries drops repeated spaces, so a blank line gives no words; Play
                // then returns null, which just reprints the screen.
                said = Play(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is TargetInvocationException)
            {
                // Parse and conversion errors land here, as do exceptions thrown inside a clicked
                // method, which reflection wraps in TargetInvocationException; the inner message
                // is the useful one, so it is taken when present.
                said = "cannot play " + line.Trim() + ": " + (e.InnerException ?? e).Message;
            }
            Console.WriteLine(said ?? Show());
        }
    }

    /// <summary>Plays one command; returns the line to print when it cannot.</summary>
    public static string Play(string[] words)
    {
        string command = words.ElementAtOrDefault(0);
        // The repeat count is the last word when there are at least two words and that word is an
        // integer, otherwise 1: "key W 5" gives 5, "key W" gives 1 because W does not parse, and
        // "wait 30" gives 30.
        int count = words.Length > 1 && int.TryParse(words.Last(), out int n) ? n : 1;
        if (command == "click" && words.Length >= 3)
        {
            return Click(words[1], words[2], words.ElementAtOrDefault(3));
        }
        // Key names match ignoring case, so "key space" works; a name that does not parse falls
        // through the other branches to the unknown command line.
        if (command == "key" && words.Length >= 2 && Enum.TryParse(words[1], true, out KeyCode key))
        {
            Host.Key(key, count);
        }
        else if (command == "mouse" && (words.ElementAtOrDefault(1) == "0" || words.ElementAtOrDefault(1) == "1"))
        {
            Host.Mouse(int.Parse(words[1]));
        }
        else if (command == "aim" && words.Length == 3)
        {
            Host.Aim(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        }
        else if (command == "wait")
        {
            Host.Run(count);
        }
        else if (words.Length > 0)
        {
            // Click with fewer than three words, aim without exactly two numbers and mouse with
            // another button also end here.
            return "unknown command: " + string.Join(" ", words);
        }
        return null;
    }

    /// <summary>As a UI event: the method on the active object, or SetActive on the object itself.</summary>
    static string Click(string name, string method, string argument)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            return "no active object named " + name;
        }
        if (method == "SetActive")
        {
            // Any argument other than exactly "true", including none, deactivates the object.
            target.SetActive(argument == "true");
        }
        else
        {
            // The call goes to the first component, in component order, whose type has a public
            // method of that name; GetMethod without binding flags sees only public members.
            Component component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(method) != null);
            if (component == null)
            {
                return name + " has no method " + method;
            }
            MethodInfo info = component.GetType().GetMethod(method);
            // Every parameter is converted from the same single argument, and a method with no
            // parameters gets an empty array. A missing argument for a value-type parameter makes
            // ChangeType throw InvalidCastException, which Main catches.
            object[] arguments = info.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            info.Invoke(component, arguments);
        }
        Host.Run(1);
        return null;
    }

    /// <summary>The screen: the scene, the active texts, bars and menus, the ships, cities and pickups.</summary>
    public static string Show()
    {
        List<string> lines = new List<string> { $"== {sceneNames[SceneManager.GetActiveScene().buildIndex]}, {Time.time:0.00} s" };
        foreach (GameObject g in Host.Live().Where(g => g.activeInHierarchy))
        {
            lines.AddRange(g.GetComponents<Component>().Select(c => Describe(g, c)).Where(l => l != null));
        }
        return string.Join(Environment.NewLine, lines);
    }

    static string Describe(GameObject g, Component c)
    {
        string at = $"at {(Vector2)g.transform.position} heading {Heading(g.transform.up)}";
        switch (c)
        {
            case MainMenu _:
                // race 1 to 4 picks a name with race - 1, so 2 gives Elves; 0 or any value outside
                // that range prints none.
                return "Faction: " + (MainMenu.race >= 1 && MainMenu.race <= 4 ? new[] { "Dwarves", "Elves", "Orcs", "Humans" }[MainMenu.race - 1] : "none");
            case OptionsMenu options:
                return $"Resolutions: {string.Join(", ", UnityEngine.Screen.resolutions)}; chosen {options.ResolutionDropdown.value} ({options.ResolutionDropdown.shown}); "
                    + $"screen {UnityEngine.Screen.currentResolution}, full screen {UnityEngine.Screen.fullScreen}; volume {options.AudioMixer.exposed["volume"]} dB; quality {QualitySettings.level}";
            case HealthBar bar:
                return $"{g.name} {bar.Health}/{bar.MaxHealth}";
            case Image image when g.name == "Ammo Type":
                return "Ammo " + image.color;
            // A health bar object also carries an Image; this guard keeps it from printing a
            // second line beside its HealthBar line.
            case Image image when g.GetComponent<HealthBar>() == null:
                return $"{g.name} {image.fillAmount:0.00}";
            case RectTransform _:
                return $"Compass heading {Heading(g.transform.up)}";
            case Text text:
                return $"{g.name}: {text.text}";
            case Slider slider:
                return $"{g.name} {slider.value}/{slider.maxValue}";
            // The shop counts as open while its child BG is itself active, whatever its parents
            // are.
            case ShopScript shop when shop.transform.Find("BG").gameObject.activeSelf:
                return "Shop open: buyHull, buyCrew, Unpause, QuitGame";
            case Quit _ when g.name == "Pause":
                return "Pause menu open: GameMaster Unpause, Quit";
            case ShipHealth health:
                ShipMovement movement = g.GetComponent<ShipMovement>();
                return $"Player ship ({g.tag}) {at}, sailState {movement.sailState}, realSpeed {movement.realSpeed:0.00}, hull {health.hullHealth}, crew {health.crewHealth}, sails {health.sailHealth}";
            case EnemyHealth enemy:
                return $"Enemy {g.name} ({g.tag}) {at}, hull {enemy.hullHealth}, crew {enemy.crewHealth}, sails {enemy.sailHealth}" + (enemy.lights.activeSelf ? ", lights" : "");
            // Only an engine under an enemy ship is listed, indented as part of that ship; the
            // player's engine is skipped.
            case Engine engine when g.GetComponentInParent<EnemyHealth>() != null:
                return $"  its engine {engine.engineHealth}/{engine.engineMaxHealth}";
            case ElgarAIPrueba _:
                return $"Ship {g.name} {at}";
            case HumanHealth city:
                return $"City {g.name} {at}, health {city.CityHealth}";
            case CannonHealth cannon:
                return $"Cannon {g.name} {at}, health {cannon.health}" + (cannon.destroyed ? ", destroyed" : "");
            case MoneyScript money:
                return $"Money {g.name} {at}: {money.moneyAmount}$";
            case Upgrade upgrade:
                return $"Upgrade {g.name} {at}: type {upgrade.UpgradeType}";
            case RockDamage _:
                return $"Rock {g.name} {at}";
            case point _:
                return $"Arrow {g.name} {at}";
            case WindScript _:
                return $"Wind heading {Heading(WindScript.windDirection)}, " + (DayNightCycle.day ? "day" : "night");
        }
        return null;
    }

    /// <summary>
    /// Angle of the up vector from +y, counter-clockwise, rounded and brought into 0..359. For
    /// example, (0,1) gives 0 and (-1,0) gives 90; (1,0) gives -90, which plus 360 is 270.
    /// </summary>
    static int Heading(Vector3 up) => (Mathf.RoundToInt((float)Math.Atan2(-up.x, up.y) * Mathf.Rad2Deg) + 360) % 360;
}
