using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as a player meets it: a fresh start of the app on a save folder, then commands typed into
/// the console (look, tap, drag, touch, wait, pause, resume) and the save files it leaves.
/// </summary>
public sealed class Game
{
    public readonly string SaveDir;
    private readonly GameConsole console;
    private string said = "";

    public Game(Action<GameConfig> configure = null, string saveDir = null)
    {
        SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(SaveDir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveDir);
        NewProcess();
        SceneBuilder.Load(configure);
        console = new GameConsole(text => said = text);
    }

    /// <summary>Quits and starts the app again on the same saves.</summary>
    public Game Restart(Action<GameConfig> configure = null) => new Game(configure, SaveDir);

    /// <summary>Statics of the SDKs and of Purchaser live as long as the process; a new start of the
    /// app begins without them.</summary>
    private static void NewProcess()
    {
        foreach (FieldInfo f in typeof(IronSourceEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                f.SetValue(null, null);
        foreach (FieldInfo f in typeof(Purchaser).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            f.SetValue(null, null);
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }

    /// <summary>Runs a console command and returns what it printed.</summary>
    public string Do(string command)
    {
        said = "";
        console.Run(command);
        return said;
    }

    public string Look() => console.Look();

    public void Wait(float seconds) => Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

    /// <summary>Taps a button that must be on screen and reachable.</summary>
    public void Tap(string name, int n = 1) => Assert.StartsWith("Tapped", Do("tap " + name + " " + n));

    public void Drag(string from, string to) => Assert.StartsWith("Dragged", Do("drag " + from + " " + to));

    public string Save(string file) => File.ReadAllText(SaveDir + file);

    public void WriteSave(string file, string json) => File.WriteAllText(SaveDir + file, json);

    public bool HasSave(string file) => File.Exists(SaveDir + file);

    /// <summary>The money in the save, which the bank text only counts up to.</summary>
    public System.Numerics.BigInteger Money() => System.Numerics.BigInteger.Parse(JsonUtility.FromJson<CurrencySaveData>(Save("Currency_v1.txt")).currency);

    /// <summary>Look's last line: what can be tapped now.</summary>
    public string TapLine() => Look().Split('\n').Last();

    /// <summary>The text shown by the named object, as look prints it.</summary>
    public string Text(string name)
    {
        string prefix = "  " + name + ": ";
        string line = Look().Split('\n').FirstOrDefault(l => l.StartsWith(prefix));
        return line?.Substring(prefix.Length).TrimEnd('\r');
    }

    /// <summary>The board cell of a slot as look prints it, e.g. "L1 Hedgehog".</summary>
    public string Cell(int slot)
    {
        string board = Look().Split('\n').First(l => l.StartsWith("Board: "));
        string cell = board.Substring(7).Split(" | ").FirstOrDefault(c => c.StartsWith("Slot" + slot + " "));
        return cell?.Substring(("Slot" + slot + " ").Length);
    }

    public void NoExceptions() => Assert.Empty(Host.Exceptions);
}

/// <summary>
/// The save files of a game played on past the tutorial, written the way SaveLoad writes them, so a
/// test can start the app on a later point of the game. Defaults: tutorial done, shop, map, double
/// speed, offline earnings and snail unlocked, highest animal level 6, four level-0 animals.
/// </summary>
public sealed class SaveState
{
    public const int Characters = 12;
    public int stage = 15;
    public string money = "100000";
    public int gems = 500;
    public int trophies;
    public int highest = 6;
    public int[] board = { 0, 0, 0, 0 };
    public bool[] boxes = new bool[14];
    public int[] onTrack = new int[0];
    public int xp;
    public bool shop = true, map = true, speed = true, offline = true, snail = true;
    public int trackLevel;
    public int trophySlots = 0;
    public int highestTrophies;
    public bool music = true, sfx = true;
    public bool subscription, everSubscribed;
    public DateTime giftCollected = DateTime.MinValue;
    public string revPerSecond = "0";
    public DateTime lastSeen = DateTime.Now;
    public float speedLeft = -1, incomeLeft;
    public DateTime nextFreeRunner = DateTime.Now.AddYears(1);
    public int[] ranks = Enumerable.Repeat(1, Characters).ToArray();
    public int training = -1;
    public DateTime trainingSeen = DateTime.Now;
    public bool withSubscriptionFile = true;

    private static string Json(object o) => JsonUtility.ToJson(o);

    public void Write(string dir)
    {
        var lvl = Enumerable.Repeat(-1, 14).ToArray();
        board.CopyTo(lvl, 0);
        File.WriteAllText(dir + "Currency_v1.txt", Json(new CurrencySaveData { currency = money, gems = gems, trophies = trophies }));
        File.WriteAllText(dir + "Characters_v1.txt", Json(new Characters
        {
            count = Enumerable.Repeat(0, 30).ToList(),
            currentLevel = ranks.ToList(),
            secondsIntoLevel = Enumerable.Repeat(0f, Characters).ToList(),
            trainingCharacter = training,
            lastSeenTime = trainingSeen.ToString()
        }));
        File.WriteAllText(dir + "SlotData_v1.txt", Json(new SlotSaveData { lvl = lvl.ToList(), isBox = boxes.ToList(), xp = xp }));
        File.WriteAllText(dir + "TrackData_v1.txt", Json(new TrackSaveData { slot = onTrack.ToList() }));
        File.WriteAllText(dir + "PowerUpData_v1.txt", Json(new PowerUpsSaveData { speedTimeRemaining = speedLeft, incomeTimeRemaining = incomeLeft, timeNextFreeRunnerOffer = nextFreeRunner.ToString() }));
        File.WriteAllText(dir + "UnlockData_v1.txt", Json(new UnlockSaveData
        {
            highestLevelUnlocked = highest, doubleSpeed = speed, shopBtn = shop, offlineEarnings = offline, snail = snail,
            trackLevel = trackLevel, isMusicOn = music, isSFXOn = sfx, highestTrophyCount = highestTrophies,
            trophySlotsUnlocked = trophySlots, mapBtn = map
        }));
        File.WriteAllText(dir + "OfflineEarnings_v1.txt", Json(new OfflineEarningsSaveData { revPerSecond = revPerSecond, timestamp = lastSeen.ToString() }));
        File.WriteAllText(dir + "Tutorial_v1.txt", Json(new TutorialSaveDate { tutorialStage = stage }));
        if (withSubscriptionFile)
            File.WriteAllText(dir + "Subscription_v3.txt", Json(new SubscriptionSaveData { isActive = subscription, hasEverHad = everSubscribed, dailyGiftTime = giftCollected.ToString() }));
    }

    /// <summary>Writes the saves to a new folder and starts the app on them, past the loading screen.</summary>
    public Game Start(Action<GameConfig> configure = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(dir);
        Write(dir);
        var game = new Game(configure, dir);
        game.Wait(3.2f);
        return game;
    }
}
