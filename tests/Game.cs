using System;
using System.IO;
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

    /// <summary>The text shown by the named object, as look prints it.</summary>
    public string Text(string name)
    {
        string prefix = "  " + name + ": ";
        string line = Look().Split('\n').FirstOrDefault(l => l.StartsWith(prefix));
        return line?.Substring(prefix.Length).TrimEnd('\r');
    }

    /// <summary>The board cell of a slot as look prints it, e.g. "L1 Mouse".</summary>
    public string Cell(int slot)
    {
        string board = Look().Split('\n').First(l => l.StartsWith("Board: "));
        string cell = board.Substring(7).Split(" | ").FirstOrDefault(c => c.StartsWith("Slot" + slot + " "));
        return cell?.Substring(("Slot" + slot + " ").Length);
    }

    public void NoExceptions() => Assert.Empty(Host.Exceptions);
}
