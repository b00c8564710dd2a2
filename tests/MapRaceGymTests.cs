/*
 * Drives the map, race and gym screens through the Game console and checks their rules against the
 * save files and the GameData tables. Each test writes a SaveState, starts the app past loading,
 * moves with Go (open the map, then tap a destination) and reads state from Look: lane lines
 * parsed by LaneLine, named texts, and the Tap line. A race follows a fixed order: Race gets
 * through matchmaking and the countdown, RunLegs plays the player's legs until leg 4 is done, and
 * Results polls until the end buttons appear. Trophies, unlocks and ranks are then read back from
 * the saved JSON.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Map, race and gym, played from the console, and the rules they rest on.</summary>
public class MapRaceGymTests
{
    /// <summary>
    /// Group 1 is the lane, 2 the leg, 3 the runner, 4 the distance to go, which may be negative.
    /// On "done", group 4 does not match. Multiline lets ^ match every line of look. For example,
    /// "Lane0 (you): leg 2 Pig, 3.5 to go" gives lane 0, leg 2, Pig, 3.5.
    /// </summary>
    private static readonly Regex LaneLine = new Regex(@"^Lane(\d)(?: \(you\))?: leg (\d) (\w+), (?:(-?[\d.]+) to go|done)", RegexOptions.Multiline);
    /// <summary>
    /// The trophy change for each finishing place. A win from 0 trophies shows "+3" and saves 3; a
    /// last place from 20 saves 17.
    /// </summary>
    private static readonly Dictionary<string, int> ChangeOfPlace = new Dictionary<string, int> { { "1ST", 3 }, { "2ND", 1 }, { "3RD", -1 }, { "4TH", -3 } };

    /// <summary>A save whose unlocks match its highest trophy count. A fast team (rank 100) outruns any
    /// opponent; a slow one (levels 0-3 at rank 1) trails them all.</summary>
    private static SaveState At(int trophies, int highest, bool fast) => new SaveState
    {
        trophies = trophies,
        highestTrophies = highest,
        trophySlots = GameData.TrophiesNeededToUnlockSlots.Count(t => t <= highest),
        trackLevel = GameData.TrophiesNeededToUnlockTrackUpgrades.Count(t => t <= highest),
        ranks = Enumerable.Repeat(fast ? 100 : 1, SaveState.Characters).ToArray(),
        highest = fast ? 6 : 3,
    };


    /// <summary>Lane -> (leg, runner, distance to go; NaN once done).</summary>
    private static Dictionary<int, (int leg, string name, float toGo)> Lanes(Game g) =>
        LaneLine.Matches(g.Look()).ToDictionary(m => int.Parse(m.Groups[1].Value),
            m => (int.Parse(m.Groups[2].Value), m.Groups[3].Value,
                  m.Groups[4].Success ? float.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture) : float.NaN));

    /// <summary>
    /// Lane 0 is the player's lane. The dictionary indexer throws if look prints no Lane0 line, as
    /// happens off the race screen.
    /// </summary>
    private static (int leg, float toGo) Me(Game g) { var l = Lanes(g)[0]; return (l.leg, l.toGo); }

    /// <summary>
    /// Works from any screen that shows the map button. The optional wait gives the destination
    /// time to settle, such as matchmaking on the race screen.
    /// </summary>
    private static void Go(Game g, string button, float wait = 0)
    {
        g.Tap("Btn_MapOpen");
        g.Tap(button);
        g.Wait(wait);
    }

    /// <summary>To the race (matchmaking takes up to 3 s), start, and on past the countdown.</summary>
    private static void Race(Game g)
    {
        // Three seconds on the race screen cover matchmaking. After the start tap, three more
        // cover the 3, 2, 1 countdown, so the lanes are running when this returns.
        Go(g, "Btn_GotoRace", 3);
        g.Tap("Btn_StartRace");
        g.Wait(3);
    }

    /// <summary>The player's four legs; with jumps, a touch at 0.4 to go before each hurdle. Returns
    /// whether the announcer said Perfect.</summary>
    private static bool RunLegs(Game g, bool jump)
    {
        // leg is the player's current leg, and target counts the hurdles already passed in it.
        // Once two are passed, the loop only waits.
        bool perfect = false;
        int leg = 0, target = 0;
        float last = 0;
        for (int i = 0; i < 20000; i++)
        {
            var (l, d) = Me(g);
            if (l == 4 && float.IsNaN(d))
                return perfect;
            // When distance to go rises by more than 5, the runner is now measured to the next
            // mark. For example, a reading of 0.35 followed by 6.2 adds one to target.
            if (l != leg) { leg = l; target = 0; }
            else if (d > last + 5) target++; // past a hurdle, aimed at the next mark
            last = d;
            // Above 1.2 it steps 0.05 s, and nearer it steps with wait 0 to close in on the mark.
            // It touches only when 0 ≤ d ≤ 0.4, the window in which Perfect is checked.
            if (!jump || target == 2) g.Do("wait 0.25");
            else if (d > 1.2f) g.Do("wait 0.05");
            else if (d > 0.4f || d < 0) g.Do("wait 0");
            else { g.Do("touch"); perfect |= g.Text("AnnouncerText") == "Perfect"; }
        }
        // The loop stops after 20000 steps, so a race that never reports leg 4 done fails the test
        // instead of hanging.
        throw new Exception("The race did not end");
    }

    /// <summary>Waits for the end buttons; returns the place, the change shown and each total the
    /// results counted through.</summary>
    private static (string place, string change, List<int> totals) Results(Game g)
    {
        // totals gathers each TrophiesAtEndText value seen while the results count up. Polling is
        // every 0.1 s while results are shown and every 0.5 s before.
        var totals = new List<int>();
        for (int i = 0; i < 1000; i++)
        {
            string look = g.Look();
            // The results are over once the Tap line offers Btn_GotoRace again.
            if (look.Split('\n').Last().Contains("Btn_GotoRace"))
                break;
            bool shown = look.Contains("PositionResultText");
            if (shown)
                totals.Add(int.Parse(Regex.Match(look, @"TrophiesAtEndText: (-?\d+)").Groups[1].Value));
            g.Wait(shown ? 0.1f : 0.5f);
        }
        // The final total is appended because the last poll breaks before reading it.
        totals.Add(int.Parse(g.Text("TrophiesAtEndText")));
        // The player's lane result must match the place headline.
        Assert.Equal(g.Text("PositionResultText"), g.Text("LaneResult0"));
        // Distinct keeps each counted total once, in order of first sight. A count-up from 0 to 3
        // therefore gives 0, 1, 2, 3.
        return (g.Text("PositionResultText"), g.Text("TrophyChangeText"), totals.Distinct().ToList());
    }

    /// <summary>
    /// The trophy count that the win or loss saved to Currency_v1.txt.
    /// </summary>
    private static int SavedTrophies(Game g) => JsonUtility.FromJson<CurrencySaveData>(g.Save("Currency_v1.txt")).trophies;

    /// <summary>
    /// Checks each hop from the map: back to the track, into the gym (which starts on the level-0
    /// animal) and out, and into the race (which opens on matchmaking).
    /// </summary>
    [Fact]
    public void Map_OpensAndGoesToTrackRaceAndGym()
    {
        var g = new SaveState().Start();
        g.Tap("Btn_MapOpen");
        Assert.StartsWith("== MAP ==", g.Look());
        Assert.Contains("Btn_GotoGym", g.TapLine());
        g.Tap("Btn_GotoLocation");
        Assert.StartsWith("== TRACK ==", g.Look());
        Go(g, "Btn_GotoGym");
        Assert.StartsWith("== GYM ==", g.Look());
        Assert.Equal(Core_Data.CharacterList.CharacterOfLevel(0).Name, g.Text("GymNameText"));
        g.Tap("Btn_ExitGym");
        Assert.StartsWith("== TRACK ==", g.Look());
        Go(g, "Btn_GotoRace");
        Assert.StartsWith("== RACE ==", g.Look());
        Assert.Equal("LOOKING FOR PLAYERS...", g.Text("LookingForPlayersText"));
        g.NoExceptions();
    }

    [Fact]
    public void Race_FromMatchmakingToCountedResultsAndBack()
    {
        var g = At(0, 0, fast: true).Start();
        Go(g, "Btn_GotoRace", 3);
        // Four teams of four runners: 16 rank texts. Team 0 is the player's, at rank 100 from
        // At(fast: true).
        Assert.Equal(16, Regex.Matches(g.Look(), @"Team\dRunner\dRankText: \d+").Count);
        Assert.Equal("100", g.Text("Team0Runner1RankText"));
        g.Tap("Btn_StartRace");
        foreach (string count in new[] { "3", "2", "1" })
        {
            Assert.Equal(count, g.Text("CountdownText"));
            g.Wait(1);
        }
        Assert.Equal("GO!", g.Text("CountdownText"));
        // Right after GO!, every lane is on leg 1.
        Assert.Equal(new[] { 1, 1, 1, 1 }, Lanes(g).Values.Select(l => l.leg));

        Assert.True(RunLegs(g, jump: true));
        var (place, change, totals) = Results(g);
        Assert.Equal("1ST", place);
        Assert.Equal("+" + ChangeOfPlace[place], change);
        // Starting from 0 trophies, a first place counts up 0, 1, 2, 3, which is Range(0, 4).
        Assert.Equal(Enumerable.Range(0, ChangeOfPlace[place] + 1), totals);
        Assert.Equal(ChangeOfPlace[place], SavedTrophies(g));
        g.Tap("Btn_GotoLocation");
        Assert.StartsWith("== TRACK ==", g.Look());
        g.NoExceptions();
    }

    [Theory]
    [InlineData(20)]
    [InlineData(1)]
    public void LastPlace_LosesTrophiesButNeverBelowZero(int start)
    {
        // A slow team at rank 1 comes last. From 20 it drops to 17. From 1, start + -3 is -2,
        // clamped to 0, so the change shown is "-1".
        var g = At(start, start, fast: false).Start();
        Race(g);
        RunLegs(g, jump: false);
        var (place, change, totals) = Results(g);
        int expected = Math.Max(0, start + ChangeOfPlace[place]);
        Assert.Equal("4TH", place);
        Assert.Equal(expected, SavedTrophies(g));
        Assert.Equal((expected - start).ToString(), change);
        Assert.Equal(expected, totals.Last());
        // While counting down, no total goes below the final count or above the start.
        Assert.All(totals, t => Assert.InRange(t, expected, start));
        g.NoExceptions();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TrophyThreshold_UnlocksSlotAndTrackUpgradeOnlyAsANewHigh(bool newHigh)
    {
        // A win reaches a count that is both a slot's and a track upgrade's threshold.
        int threshold = GameData.TrophiesNeededToUnlockSlots.Intersect(GameData.TrophiesNeededToUnlockTrackUpgrades).First();
        // Starting 3 below the threshold, a win (+3) lands exactly on it.
        int start = threshold - 3;
        // With newHigh, highest equals start, so the threshold is a new high. Otherwise, highest
        // is 50 above it; At has already counted that threshold among the unlocks, and nothing new
        // unlocks.
        int highest = newHigh ? start : threshold + 50;
        SaveState save = At(start, highest, fast: true);
        var g = save.Start();
        // Read before the race, as "runners/seats". The default save has no runners on the track.
        string capacity = g.Text("CapacityText");
        Race(g);
        RunLegs(g, jump: true);
        Assert.Equal("1ST", Results(g).place);

        var unlocks = JsonUtility.FromJson<UnlockSaveData>(g.Save("UnlockData_v1.txt"));
        int gained = newHigh ? 1 : 0;
        Assert.Equal(save.trophySlots + gained, unlocks.trophySlotsUnlocked);
        Assert.Equal(save.trackLevel + gained, unlocks.trackLevel);
        g.Tap("Btn_GotoLocation");
        g.Wait(1);
        int seats = int.Parse(capacity.Split('/')[1]);
        Assert.Equal("0/" + (seats + gained), g.Text("CapacityText"));
        // The next slot threshold shown is the first one above the larger of the old high and the
        // threshold reached.
        Assert.Equal(GameData.TrophiesNeededToUnlockSlots.First(t => t > Math.Max(highest, threshold)).ToString(), g.Text("SlotTrophyText"));
        g.NoExceptions();
    }

    [Theory]
    [InlineData(0)]
    [InlineData(500)]
    [InlineData(1000)] // par below every team: the fastest teams
    public void Opponents_AreTeamsNearTheParTimeOfTheTrophyCount(int trophies)
    {
        var g = At(trophies, trophies, fast: false).Start();
        Go(g, "Btn_GotoRace", 3);
        // The twelve opponent ranks are read at matchmaking: teams 1 to 3, runners 1 to 4.
        var ranks = Enumerable.Range(1, 3).Select(t => Enumerable.Range(1, 4).Select(r => int.Parse(g.Text($"Team{t}Runner{r}RankText"))).ToList()).ToList();
        g.Tap("Btn_StartRace");
        var runners = Enumerable.Range(0, 3).Select(_ => new string[4]).ToList();
        // Records which runner each opponent lane runs on each leg. It stops once every team has
        // reached leg 4, or after 800 steps of 0.25 s.
        for (int i = 0; i < 800 && runners.Any(r => r[3] == null); i++)
        {
            foreach (var lane in Lanes(g).Where(l => l.Key > 0))
                runners[lane.Key - 1][lane.Value.leg - 1] = lane.Value.name;
            g.Wait(0.25f);
        }

        // Integer division before the float result. 0 trophies gives 32, 500 gives 32 - 12000/1000
        // = 20, and 1000 gives 8.
        float par = 32 - ((24 * trophies) / 1000);
        var teams = ((OpposingTeams)UnityEngine.Object.FindObjectOfType(typeof(OpposingTeams))).Teams;
        var all = Enumerable.Range(0, Core_Data.CharacterList.NumberOfCharacters()).Select(Core_Data.CharacterList.CharacterOfLevel).ToList();
        for (int t = 0; t < 3; t++)
        {
            float combined = 0;
            for (int leg = 0; leg < 4; leg++)
            {
                // Each recorded runner is found by name, given its matchmaking rank, and its
                // TimePerLap is added to the team's combined time.
                Character c = all.First(a => a.Name == runners[t][leg]).Clone();
                c.SetRank(ranks[t][leg]);
                combined += c.TimePerLap;
            }
            if (trophies < 1000)
                Assert.InRange(combined, par * 0.93f - 1e-3f, par * 1.1f + 1e-3f);
            else
                Assert.InRange(combined, 0, teams[teams.Count - 3].combinedTime + 1e-3f);
        }
        g.NoExceptions();
    }

    /// <summary>A touch at the given distance to go before leg 1's first hurdle (none below -50). A
    /// stumble knocks the hurdle over and restarts the runner slowly.</summary>
    [Theory]
    [InlineData(0.4f, true, false)]   // within the perfect zone
    [InlineData(2f, false, false)]    // a plain jump in time
    [InlineData(3.8f, false, true)]   // too early
    [InlineData(-99f, false, true)]   // no jump
    public void Jump_TimingDecidesPerfectOrStumble(float touchAt, bool perfect, bool stumbles)
    {
        // A slow team from 0 trophies. Its normal speed is measured over 0.5 s, from 8 to go, well
        // before the hurdle.
        var g = At(0, 0, fast: false).Start();
        Race(g);
        while (Me(g).toGo > 8) g.Do("wait 0.05");
        float d0 = Me(g).toGo;
        g.Do("wait 0.5");
        float fullSpeed = d0 - Me(g).toGo;

        bool perfectShown = false;
        // The -99 case never touches, so the runner reaches the hurdle without a jump.
        if (touchAt > -50)
        {
            while (Me(g).toGo > touchAt) g.Do("wait 0");
            g.Do("touch");
            perfectShown = g.Text("AnnouncerText") == "Perfect";
        }
        float last = Me(g).toGo;
        // Steps until distance to go rises, which is the first reading after the hurdle.
        while (Me(g).toGo <= last) { last = Me(g).toGo; g.Do("wait 0"); }
        // Walks RaceScreen, Hurdles, HurdleGroup0 and Hurdle0 through the child transforms. That
        // hurdle's Animation playing means it was knocked over.
        Transform hurdle = Host.Roots.First(o => o.name == "RaceScreen").transform;
        foreach (string name in new[] { "Hurdles", "HurdleGroup0", "Hurdle0" })
            hurdle = hurdle.Cast<Transform>().First(t => t.gameObject.name == name);
        bool knockedOver = hurdle.GetComponent<Animation>().isPlaying;
        float d1 = Me(g).toGo;
        g.Do("wait 0.5");
        float after = d1 - Me(g).toGo;

        Assert.Equal(perfect, perfectShown);
        // A stumble counts as covering under 60% of the normal 0.5 s distance right after the
        // hurdle.
        Assert.Equal(stumbles, after < 0.6f * fullSpeed);
        Assert.Equal(stumbles, knockedOver);
        g.NoExceptions();
    }

    /// <summary>
    /// GymTimeText reads hh:mm:ss; this returns its value in seconds.
    /// </summary>
    private static float SecondsShown(Game g) => (float)TimeSpan.ParseExact(g.Text("GymTimeText"), @"hh\:mm\:ss", CultureInfo.InvariantCulture).TotalSeconds;

    [Fact]
    public void Gym_StepsThroughAnimalsAndTrainingRaisesTheRank()
    {
        var save = new SaveState();
        // The default highest level is 6. Its rank is set to 2, so its training time shows as
        // twice rank 1's.
        save.ranks[save.highest] = 2;
        var g = save.Start();
        Go(g, "Btn_GotoGym");
        Character first = Core_Data.CharacterList.CharacterOfLevel(0);
        float perRank = first.SecondsToTrainLvlOne;
        Assert.Equal(first.Name, g.Text("GymNameText"));
        Assert.Equal("1", g.Text("GymRankText"));
        Assert.Equal((first.RaceSpeed * 50).ToString("0.00") + " mph", g.Text("GymSpeedText"));
        Assert.Equal(perRank, SecondsShown(g));
        // The gym opens on level 0, so there is no previous button.
        Assert.DoesNotContain("Btn_TrainPrevAnimal", g.TapLine());

        for (int i = 0; i < save.highest; i++)
            g.Tap("Btn_TrainNextAnimal");
        Assert.Equal(Core_Data.CharacterList.CharacterOfLevel(save.highest).Name, g.Text("GymNameText"));
        // Stepping six times reaches the highest level, which has no next button.
        Assert.DoesNotContain("Btn_TrainNextAnimal", g.TapLine());
        Assert.Equal(2 * perRank, SecondsShown(g));
        g.Tap("Btn_TrainPrevAnimal");
        int level = save.highest - 1;
        Assert.Equal(Core_Data.CharacterList.CharacterOfLevel(level).Name, g.Text("GymNameText"));

        // Training the level-5 animal is expected to take level 0's rank-1 time.
        g.Tap("Btn_TrainingStart");
        Assert.Contains("Btn_TrainingStop", g.TapLine());
        // Waiting perRank - 2 s, then 3 s more, brackets the moment rank 2 is reached.
        g.Wait(perRank - 2);
        Assert.Equal("1", g.Text("GymRankText"));
        g.Wait(3);
        Assert.Equal("2", g.Text("GymRankText"));
        // Rank 2's full time is 2 × perRank, less the second or so already run.
        Assert.InRange(SecondsShown(g), 2 * perRank - 3, 2 * perRank);

        g.Tap("Btn_TrainingStop");
        float stopped = SecondsShown(g);
        g.Wait(10);
        // After stopping, the timer stays frozen across 10 s.
        Assert.Equal(stopped, SecondsShown(g));
        // The new rank is saved at that animal's index in Characters_v1.txt.
        Assert.Equal(2, JsonUtility.FromJson<Characters>(g.Save("Characters_v1.txt")).currentLevel[level]);
        g.NoExceptions();
    }

    [Fact]
    public void Gym_CreditsTimeAwayRankByRank()
    {
        // Away for rank 1's time, rank 2's time and 30 s into rank 3.
        float perRank = GameData.Characters(null)[2].SecondsToTrainLvlOne;
        // Away for perRank (rank 1 to 2), then 2 × perRank (rank 2 to 3), then 30 s more. For
        // example, if perRank is 60, that is 60 + 120 + 30 = 210 s.
        var save = new SaveState { training = 2, trainingSeen = DateTime.Now.AddSeconds(-(perRank + 2 * perRank + 30)) };
        var g = save.Start();
        Go(g, "Btn_GotoGym");
        Assert.Equal(Core_Data.CharacterList.CharacterOfLevel(2).Name, g.Text("GymNameText"));
        Assert.Equal("3", g.Text("GymRankText"));
        // Rank 3 takes 3 × perRank, less the 30 s already credited, less up to 5 s of start-up.
        Assert.InRange(SecondsShown(g), 3 * perRank - 30 - 5, 3 * perRank - 30);
        Assert.Contains("Btn_TrainingStop", g.TapLine());
        g.NoExceptions();
    }

    [Fact]
    public void Gym_Rank100IsTheTop()
    {
        // Ten hours away from rank 99 would pass rank 100, but 100 is the top.
        var save = new SaveState { training = 2, trainingSeen = DateTime.Now.AddHours(-10) };
        save.ranks[2] = 99;
        var g = save.Start();
        Go(g, "Btn_GotoGym");
        g.Wait(1);
        Assert.Equal("100", g.Text("GymRankText"));
        Assert.Equal("MAX RANK", g.Text("MaxLevelText"));
        Assert.Equal("---", g.Text("GymTimeText"));
        // At the top rank, neither Start nor Stop is offered.
        string tap = g.TapLine();
        Assert.DoesNotContain("Btn_TrainingStart", tap);
        Assert.DoesNotContain("Btn_TrainingStop", tap);
        Assert.Matches(@"GymRunner\dRankText: 100\b", g.Look());
        g.NoExceptions();
    }
}
