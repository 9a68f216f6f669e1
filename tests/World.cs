using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes afresh and plays commands as the host does.</summary>
static class World
{
    public static void Reset()
    {
        Host.Clear();
        Scenes.Register();
        MainMenu.race = -1;
        ShopScript.cash = 300;
        GameMaster.counterCitiesAlive = 4;
        ScoreTextScript.coinAmount = 0;
        DayNightCycle.day = true;
        Screen.SetResolution(1280, 720, true);
        Random.InitState(1);
    }

    public static void Load(int scene)
    {
        Reset();
        Host.Load(scene);
        Host.Run(1);
    }

    /// <summary>The Sea with the faction's ship (1 dwarves, 2 elves, 3 orcs, 4 humans); returns it.</summary>
    public static ShipHealth Sea(int race)
    {
        Reset();
        MainMenu.race = race;
        Host.Load(2);
        Host.Run(1);
        return Find<ShipHealth>("Player");
    }

    public static void Play(string line) => Assert.Null(Program.Play(line.Split(' ')));

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static T[] All<T>() => Host.Live().SelectMany(g => g.GetComponents<T>()).ToArray();

    public static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>Moves the object there between frames, as a teleport.</summary>
    public static void Put(Component target, float x, float y)
    {
        target.transform.position = new Vector3(x, y, 0);
    }
}
