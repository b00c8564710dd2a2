// The game data table: what the Unity project held as assets and inspector values (characters,
// XP steps, boosts, track upgrades, trophy thresholds, slot layouts, gem packs, money to start
// with). SceneBuilder puts these into the scene's components.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the fixed numbers and builds new ScriptableObject instances from them on each call, so
/// every scene build gets its own assets.
/// </summary>
public static class GameData
{
    /// <summary>One row per animal, level = row index.</summary>
    private static readonly (string name, string startPrice, float timePerLap, string revenue)[] Animals =
    {
        ("Tortoise", "100",      10.0f, "10"),
        ("Hedgehog", "300",       9.5f, "25"),
        ("Duck",     "900",       9.0f, "63"),
        ("Pig",      "2700",      8.5f, "156"),
        ("Sheep",    "8100",      8.0f, "391"),
        ("Goat",     "24300",     7.5f, "977"),
        ("Dog",      "72900",     7.0f, "2441"),
        ("Fox",      "218700",    6.5f, "6104"),
        ("Deer",     "656100",    6.0f, "15259"),
        ("Horse",    "1968300",   5.5f, "38147"),
        ("Zebra",    "5904900",   5.0f, "95367"),
        ("Cheetah",  "17714700",  4.5f, "238419"),
    };

    /// <summary>Buys exactly two level-0 animals: 100, then 125 after the 25 % rise.</summary>
    public const string StartMoney = "225";

    /// <summary>
    /// Twenty steps, public and static, which is why XP() hands XPData a copy and not this list.
    /// </summary>
    public static readonly List<int> ExtraXPToLevel = new List<int>
    {
        10, 30, 60, 100, 150, 250, 400, 600, 900, 1300, 1800, 2500, 3500, 5000, 7000, 10000, 14000, 20000, 28000, 40000
    };

    /// <summary>Trophies for trophy slots 1..7.</summary>
    public static readonly List<int> TrophiesNeededToUnlockSlots = new List<int> { 10, 25, 50, 100, 175, 275, 400 };

    /// <summary>Trophies for track upgrades 1..8.</summary>
    public static readonly List<int> TrophiesNeededToUnlockTrackUpgrades = new List<int> { 5, 15, 30, 60, 100, 150, 225, 300 };

    /// <summary>
    /// GemPackValues and GemPackIds are parallel arrays: index i pairs a gem amount with a product
    /// id, e.g. index 1 pairs 550 with "gems_pack_01", and SceneBuilder reads both by the same
    /// index 0..3.
    /// </summary>
    public static readonly int[] GemPackValues = { 100, 550, 1200, 2500 };
    public static readonly string[] GemPackIds = { "gems_pack_00", "gems_pack_01", "gems_pack_02", "gems_pack_03" };
    public const string SubscriptionId = "premium_weekly";

    public static List<Character> Characters(GameObject animalModelPrefab)
    {
        var list = new List<Character>();
        // The loop index is both the table row and the level, so Tortoise is level 0 and Cheetah
        // level 11.
        for (int level = 0; level < Animals.Length; level++)
        {
            var row = Animals[level];
            Character c = ScriptableObject.CreateInstance<Character>();
            c.name = row.name;
            // Prices and revenue go in as the table's strings; acceleration, training time and
            // training cost are the same for every animal, and all share the one model prefab
            // passed in. Floats are written with f because Inspector.Set does not widen an int
            // into a float field.
            c.Set("level", level)
             .Set("characterName", row.name)
             .Set("mergeSprite", new Sprite { name = row.name })
             .Set("trackPrefab", animalModelPrefab)
             .Set("startPrice", row.startPrice)
             .Set("timePerLap", row.timePerLap)
             .Set("revenue", row.revenue)
             .Set("accelerationTime", 2f)
             .Set("secondsToTrainLvlOne", 60f)
             .Set("costToTrainLvlOne", "100");
            list.Add(c);
        }
        return list;
    }

    public static XPData XP()
    {
        XPData data = ScriptableObject.CreateInstance<XPData>();
        data.name = "XP Data";
        // A copy, so changes made through XPData leave ExtraXPToLevel as it is.
        return data.Set("extraXPToLevel", new List<int>(ExtraXPToLevel));
    }

    public static List<Boost> Boosts()
    {
        // Each row becomes one Boost named after its first column, kept in this order.
        var rows = new (string name, string description, int minutes, int price)[]
        {
            ("SMALL BOOST", "30 MINUTES OF INCOME", 30, 50),
            ("BIG BOOST", "2 HOURS OF INCOME", 120, 150),
            ("HUGE BOOST", "8 HOURS OF INCOME", 480, 400),
        };
        var list = new List<Boost>();
        foreach (var row in rows)
        {
            Boost b = ScriptableObject.CreateInstance<Boost>();
            b.name = row.name;
            b.Set("boostName", row.name)
             .Set("description", row.description)
             .Set("iconSprite", new Sprite { name = row.name })
             .Set("minutesOfBoost", row.minutes)
             .Set("price", row.price);
            list.Add(b);
        }
        return list;
    }

    public static List<TrackUpgrade> TrackUpgrades()
    {
        var rows = new (int price, string multiplier, string revenueString)[]
        {
            (50,  "125", "x1.25"),
            (100, "150", "x1.5"),
            (150, "175", "x1.75"),
            (200, "200", "x2"),
            (250, "250", "x2.5"),
            (300, "300", "x3"),
            (350, "400", "x4"),
            (400, "500", "x5"),
        };
        var list = new List<TrackUpgrade>();
        for (int i = 0; i < rows.Length; i++)
        {
            TrackUpgrade u = ScriptableObject.CreateInstance<TrackUpgrade>();
            u.name = "TrackUpgrade" + (i + 1);
            // Levels run 1..8 and names TrackUpgrade1..TrackUpgrade8; each row pairs a multiplier
            // string with the text shown for it, e.g. "125" with "x1.25".
            u.Set("level", i + 1)
             .Set("capacityString", "+1 RUNNER")
             .Set("revenueString", rows[i].revenueString)
             .Set("iconSprite", new Sprite { name = u.name })
             .Set("price", rows[i].price)
             .Set("revenueMultiplier", rows[i].multiplier);
            list.Add(u);
        }
        return list;
    }

    /// <summary>Board positions for n slots (4..14): a grid of four columns, filled row by row
    /// from the top, on a 1080 x 1920 screen.</summary>
    public static List<Vector3> SlotPositions(int count)
    {
        float[] columns = { 180f, 420f, 660f, 900f };
        float[] rows = { 1100f, 880f, 660f, 440f };
        var list = new List<Vector3>();
        // i % 4 picks the column and i / 4 the row, so slot 5 lands at (420, 880); with four rows,
        // count must stay at or below 16, and zero gives an empty list.
        for (int i = 0; i < count; i++)
            list.Add(new Vector3(columns[i % 4], rows[i / 4], 0f));
        return list;
    }
}
