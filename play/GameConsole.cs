// The typed-command console of the start: reads one command a line and plays it on the scene
// through the engine stand-in's Host, as a player's touches would (see README for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameConsole
{
    /// <summary>
    /// Every reply, usage line and Look report goes out through this one callback; Program passes
    /// Console.WriteLine, so all of it lands on standard output.
    /// </summary>
    private readonly Action<string> write;

    public GameConsole(Action<string> write)
    {
        this.write = write;
    }

    /// <summary>Runs one command; false when the player quits. Each command is followed by one frame
    /// (tap, drag and touch run theirs with the input).</summary>
    public bool Run(string line)
    {
        // Splitting on spaces and tabs with empty entries removed absorbs extra blanks, so "  tap
        // Slot0 " yields the two words tap and Slot0, and an all-blank line yields none.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // An empty or all-blank line does nothing, not even a frame, and keeps the loop going.
        if (words.Length == 0)
            return true;
        // Only the command word is lowercased, so "LOOK" works; name arguments keep their case,
        // which does not matter because Find compares names ignoring case.
        switch (words[0].ToLowerInvariant())
        {
            // quit and exit are the only way Run returns false; every other branch, including
            // usage errors and unknown words, falls through to return true.
            case "quit":
            case "exit":
                return false;
            case "look":
                // The report is built before Host.Frame is called, so it shows the scene as the
                // previous command left it.
                write(Look());
                Host.Frame();
                break;
            case "tap":
                Tap(words);
                break;
            case "drag":
                Drag(words);
                break;
            case "touch":
                Touch(words);
                break;
            case "wait":
                Wait(words);
                break;
            case "pause":
                // Unlike resume, pausing calls no frame afterwards.
                Host.Pause();
                write("The app is in the background.");
                break;
            case "resume":
                Host.Resume();
                write("The app is back.");
                Host.Frame();
                break;
            // Anything unrecognised prints the command list and leaves the scene untouched.
            default:
                write("Unknown command. Commands: look, tap NAME [N], drag FROM TO, touch [NAME], wait SECONDS, pause, resume, quit.");
                break;
        }
        return true;
    }

    private void Tap(string[] words)
    {
        if (words.Length < 2)
        {
            write("Usage: tap NAME [N]");
            return;
        }
        // The optional third word picks which same-named object to use, counting from 1; a missing
        // or non-numeric word falls back to 1, so "tap Btn_GotoRace 2" takes the second match and
        // "tap Btn_GotoRace x" the first. Zero or a negative N also lands on the first match,
        // because Skip with a count below one skips nothing.
        int n = words.Length > 2 && int.TryParse(words[2], out int k) ? k : 1;
        // Reachable has already written the reason when it returns null, so Tap only stops.
        GameObject target = Reachable(words[1], n);
        if (target == null)
            return;
        Host.Tap(target);
        write("Tapped " + words[1] + ".");
    }

    private void Drag(string[] words)
    {
        if (words.Length < 3)
        {
            write("Usage: drag FROM TO");
            return;
        }
        // The target is looked up only after the source was found, so a bad source gives a single
        // message; since to stays null whenever from is null, testing to alone covers both
        // failures. Both ends always take the first object of their name.
        GameObject from = Reachable(words[1], 1);
        GameObject to = from == null ? null : Reachable(words[2], 1);
        if (to == null)
            return;
        Host.Drag(from, to);
        write("Dragged " + words[1] + " to " + words[2] + ".");
    }

    private void Touch(string[] words)
    {
        // With no name given, the touch goes to the zero vector.
        Vector3 where = Vector3.zero;
        if (words.Length > 1)
        {
            // A touch needs only an active object to aim at, so Find is used instead of Reachable:
            // the object's transform position is taken even when Host.CanReceivePointer would
            // refuse that object.
            GameObject target = Find(words[1], 1);
            if (target == null)
            {
                write("No " + words[1] + " on screen.");
                return;
            }
            where = target.transform.position;
        }
        Host.Touch(where);
        write("Touched the screen" + (words.Length > 1 ? " at " + words[1] : "") + ".");
    }

    private void Wait(string[] words)
    {
        // The number is parsed with the invariant culture, so "0.5" reads the same under every
        // machine locale; a missing, non-numeric or negative value prints the usage and runs
        // nothing.
        if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
        {
            write("Usage: wait SECONDS");
            return;
        }
        // While paused, waiting neither runs time nor calls a frame.
        if (Host.Paused)
        {
            write("The app is in the background: nothing runs until resume.");
            return;
        }
        Host.RunSeconds(seconds);
        Host.Frame();
        // The echo also uses the invariant culture, so "wait 1.50" prints "Waited 1.5 s."
        write("Waited " + seconds.ToString(CultureInfo.InvariantCulture) + " s.");
    }

    /// <summary>The N-th active object of that name that a touch can reach, or null with a message.</summary>
    private GameObject Reachable(string name, int n)
    {
        // Two failures give two messages: nothing found, or found but refused by
        // Host.CanReceivePointer. The "#N" part appears only for N above 1, e.g. "No Slot0 #2 on
        // screen."
        GameObject go = Find(name, n);
        if (go == null)
            write("No " + name + (n > 1 ? " #" + n : "") + " on screen.");
        else if (!Host.CanReceivePointer(go))
        {
            // Clearing go makes every caller treat an untouchable object exactly like one that is
            // not there.
            write(name + " cannot be touched now.");
            go = null;
        }
        return go;
    }

    private static GameObject Find(string name, int n)
    {
        // Names are matched case-insensitively by ordinal rules in hierarchy order, then N-1
        // matches are skipped; with three matches, N = 2 returns the second and N = 4 returns
        // null.
        return ActiveObjects().Where(o => string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase)).Skip(n - 1).FirstOrDefault();
    }

    /// <summary>Active objects in hierarchy order, parents before children.</summary>
    private static List<GameObject> ActiveObjects()
    {
        var list = new List<GameObject>();
        // Roots are walked one after another, so every object under an earlier root comes before
        // those of a later one.
        foreach (GameObject root in Host.Roots)
            Walk(root, list);
        return list;
    }

    private static void Walk(GameObject go, List<GameObject> list)
    {
        // Returning on an inactive object skips its whole subtree, so the list holds only objects
        // whose every ancestor is active as well; the inactive Prefabs root built by SceneBuilder
        // never appears.
        if (!go.activeSelf)
            return;
        list.Add(go);
        foreach (Transform child in go.transform)
            Walk(child.gameObject, list);
    }

    private static T Field<T>(object target, string field)
    {
        // The field is looked up on the runtime type only, public or not, so private fields
        // declared on a base type are not found; an unknown name gives a null FieldInfo and
        // GetValue then throws NullReferenceException, and a field of another type fails the cast.
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>What the screen shows: the location, every active text, the board, the race, and
    /// what can be tapped now.</summary>
    public string Look()
    {
        var sb = new StringBuilder();
        // What a screen covers (the track canvas in the race and gym, its raycaster off) is not shown.
        List<GameObject> active = ActiveObjects().Where(Host.CanReceivePointer).ToList();
        // The pause state shows as a suffix on the heading, e.g. "== TRACK (paused) ==".
        sb.AppendLine("== " + LocationName(active) + (Host.Paused ? " (paused)" : "") + " ==");

        foreach (GameObject go in active)
        {
            // A Text component wins over a TextMesh on the same object; objects whose text is null
            // or empty are left out.
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
            if (!string.IsNullOrEmpty(text))
                sb.AppendLine("  " + go.name + ": " + text);
        }

        // MusicSource is found by exact, case-sensitive name among the reachable objects, unlike
        // the case-insensitive Find.
        AudioSource music = active.FirstOrDefault(o => o.name == "MusicSource")?.GetComponent<AudioSource>();
        // "playing" needs all three: the source playing, a volume above zero, and the mixer's
        // music group above its floor; any one failing prints "silent".
        if (music != null)
            sb.AppendLine("Music: " + (music.isPlaying && music.volume > 0 && !MusicMixerMuted() ? "playing" : "silent"));

        string pointer = Pointer(active);
        if (pointer != null)
            sb.AppendLine("Tutorial: " + pointer);

        List<string> board = Board(active);
        if (board.Count > 0)
            sb.AppendLine("Board: " + string.Join(" | ", board));

        foreach (string lane in Race())
            sb.AppendLine(lane);

        // The tap list always ends the report, and reads just "Tap: " when no handler is
        // reachable.
        sb.Append("Tap: " + string.Join(", ", Tappable(active)));
        return sb.ToString();
    }

    /// <summary>The music plays through the master mixer's music group, which is silent at the
    /// mixer's floor (-80 dB).</summary>
    private static bool MusicMixerMuted()
    {
        // Without an AudioManager the music counts as not muted, and so it does when GetFloat
        // returns false for the parameter name; -80 counts as muted, -79.5 does not.
        AudioManager audio = Core_Audio.AudioManager;
        return audio != null
            && Field<UnityEngine.Audio.AudioMixer>(audio, "masterMixer").GetFloat(Field<string>(audio, "musicVolumeString"), out float db)
            && db <= -80f;
    }

    private static string LocationName(List<GameObject> active)
    {
        // Checks run in this order and the first hit wins, so a shown loading screen hides
        // whichever screen is under it. The race, gym and map checks read ScreenManager's fields
        // by name and use activeInHierarchy, not the reach filter applied to the list.
        ScreenManager screens = Core_Map.ScreenManager;
        if (screens == null)
            return "NO SCENE";
        if (active.Any(o => o.name == "LoadingScreen"))
            return "LOADING";
        if (Field<GameObject>(screens, "raceObj").activeInHierarchy)
            return "RACE";
        if (Field<GameObject>(screens, "gymObj").activeInHierarchy)
            return "GYM";
        if (Field<GameObject>(screens, "mapScreen").activeInHierarchy)
            return "MAP";
        // Falls back to the location enum's name in upper case, e.g. Track becomes "TRACK".
        return screens.activeLocation.ToString().ToUpperInvariant();
    }

    /// <summary>Where the tutorial's finger or arrow points, and any hint shown on another screen.</summary>
    private static string Pointer(List<GameObject> active)
    {
        var hints = new List<string>();
        // Only the first reachable TutorialPointer in hierarchy order is described; any further
        // ones are ignored.
        TutorialPointer finger = active.Select(o => o.GetComponent<TutorialPointer>()).FirstOrDefault(p => p != null && Host.CanReceivePointer(p.gameObject));
        if (finger != null)
        {
            // The nearest object with a click or drag handler, other than the pointer itself, is
            // named; OrderBy is stable, so equal distances keep hierarchy order.
            GameObject near = active.Where(o => o != finger.gameObject && Handles(o))
                .OrderBy(o => Vector3.Distance(o.transform.position, finger.transform.position)).FirstOrDefault();
            // The finger child's own active flag decides between the drag wording and the arrow
            // wording.
            bool dragging = Field<RectTransform>(finger, "fingerRect").gameObject.activeSelf;
            hints.Add((dragging ? "a finger drags, now near " : "the arrow points at ") + (near == null ? "nothing" : near.name));
        }
        // Each reachable object whose name ends in "Finger" and carries no TutorialPointer is
        // added as a hint, e.g. the map's RaceFinger gives "RaceFinger shown".
        hints.AddRange(active.Where(o => o.name.EndsWith("Finger") && o.GetComponent<TutorialPointer>() == null).Select(o => o.name + " shown"));
        // null lets Look drop the Tutorial line; several hints are joined with "; ".
        return hints.Count == 0 ? null : string.Join("; ", hints);
    }

    private static List<string> Board(List<GameObject> active)
    {
        var cells = new List<string>();
        // Only reachable slots are listed, ordered by SlotNumber rather than by hierarchy.
        foreach (Slot slot in active.Select(o => o.GetComponent<Slot>()).Where(s => s != null).OrderBy(s => s.SlotNumber))
        {
            GameObject go = slot.gameObject;
            string cell = go.name + " ";
            // The first matching state wins: trophy, subscription, box, then an animal, else
            // empty. An animal cell reads like "Slot3 L2 Duck (on track)", the level being the
            // character's level, which GameData sets to its row index.
            if (slot.IsTrophy)
                cell += "trophy";
            else if (slot.IsSubscription)
                cell += "subscription";
            else if (slot.IsBox)
                cell += "box";
            else if (slot.MergeItem != null)
                cell += "L" + slot.MergeItem.Character.Level + " " + slot.MergeItem.Character.Name + (slot.IsLocked ? " (on track)" : "");
            else
                cell += "empty";
            cells.Add(cell);
        }
        return cells;
    }

    private static IEnumerable<string> Race()
    {
        RaceManager race = Core_Race.RaceManager;
        // No lines at all unless a RaceManager with teams and a RaceFlow exist and the race is
        // going.
        if (race == null || race.RaceTeams == null || Core_Race.RaceFlow == null || !Core_Race.RaceFlow.IsRaceGoing)
            yield break;
        for (int i = 0; i < race.RaceTeams.Count; i++)
        {
            RaceTeam team = race.RaceTeams[i];
            // Each lane shows its team's current runner, chosen by activeIndex and printed
            // 1-based, so activeIndex 0 reads "leg 1"; the distance left has one decimal in
            // invariant culture, e.g. 12.34 prints "12.3", and a runner no longer running reads
            // "done".
            RaceItem runner = team.RaceItems[team.activeIndex];
            yield return "Lane" + i + (team.isPlayerTeam ? " (you)" : "") + ": leg " + (team.activeIndex + 1) + " " + runner.Character.Name
                + (runner.IsRunning ? ", " + runner.DistanceToRun.ToString("0.0", CultureInfo.InvariantCulture) + " to go" : ", done");
        }
    }

    private static bool Handles(GameObject go)
    {
        // GetComponent with an interface type finds any component implementing it, so any click or
        // drag receiver counts.
        return go.GetComponent<IPointerClickHandler>() != null || go.GetComponent<IDragHandler>() != null;
    }

    private static IEnumerable<string> Tappable(List<GameObject> active)
    {
        // Grouped by exact name in order of first appearance, a repeated name is listed once with
        // its count, e.g. two reachable objects named Btn_GotoRace print "Btn_GotoRace x2", and
        // "tap Btn_GotoRace 2" then reaches the second.
        return active.Where(o => Handles(o) && Host.CanReceivePointer(o))
            .GroupBy(o => o.name)
            .Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
    }
}
