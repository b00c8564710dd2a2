/*
 * Drives the game through a test harness to check the gem shop, the subscription, save files,
 * pause and resume, analytics logging and the debug options. Each test builds a save with
 * SaveState, starts a Game from it, then taps, drags and waits on simulated time. It then checks
 * shown text, the captured log in Debug.Lines, or save JSON read back through Json. A purchase
 * goes through only when PaidTap arms the store first, so a plain Tap on a buy button is expected
 * to be declined. Every test ends with NoExceptions, so any exception logged along the way fails
 * it.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Purchasing;
using Xunit;
using Debug = UnityEngine.Debug;

/// <summary>Gem shop, subscription, saves, pause and resume, analytics, debug options.</summary>
public class StoreSavesAppTests
{
    // The store pays for the purchase this tap starts; an unused payment is dropped, never reaching another test.
    private static void PaidTap(Game g, string button, int n = 1)
    {
        // TakePayment is not public, so the finally block reaches it by reflection; finally makes
        // it run even when Tap throws.
        UnityPurchasing.PayNextPurchaseForTest();
        try { g.Tap(button, n); }
        finally { typeof(UnityPurchasing).GetMethod("TakePayment", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null); }
    }

    /// <summary>
    /// Asks the game to save the named file and parses the returned text, so checks see what would
    /// be written to disk.
    /// </summary>
    private static JObject Json(Game g, string file) => JObject.Parse(g.Save(file));

    /// <summary>
    /// Joins every captured log line so a single Contains can search the whole log for one entry.
    /// </summary>
    private static string Log() => string.Join("\n", Debug.Lines);

    private static void OpenSubscriptionPopup(Game g)
    {
        // Opens the menu, waits half a second, then taps the subscription button inside it.
        g.Tap("Btn_MenuButton");
        g.Wait(0.5f);
        g.Tap("Btn_OpenSubscriptionPopup");
    }

    /// <summary>
    /// First throws when no line of the screen dump starts with "Board", which fails the calling
    /// test.
    /// </summary>
    private static string Board(Game g) => g.Look().Split('\n').First(l => l.StartsWith("Board"));

    // In the background, the last save is made that many minutes old, at 10 a second.
    private static void AwayFor(Game g, int minutes)
    {
        g.Do("pause");
        // The timestamp is written with DateTime's default string format; revPerSecond is 10 for
        // every caller.
        g.WriteSave("OfflineEarnings_v1.txt", "{\"revPerSecond\":\"10\",\"timestamp\":\"" + DateTime.Now.AddMinutes(-minutes) + "\"}");
    }


    // Gem shop
    [Fact]
    public void GemShopOpensDeclinesAnUnpaidBuyAndCloses()
    {
        // A default save starts with 500 gems, the value the unpaid taps must leave unchanged.
        var g = new SaveState().Start();
        g.Tap("Btn_IAPShopOpen");
        // Index 3 is the fourth pack, so this checks the fourth value label against the game data.
        Assert.Equal(GameData.GemPackValues[3].ToString(), g.Text("Gems03ValueText"));
        // Without PaidTap the store declines, so gems stay at 500 and all four buy buttons stay on
        // screen.
        g.Tap("Btn_BuyGems", 2);
        g.Wait(1);
        Assert.Equal("500", g.Text("GemText"));
        Assert.Contains("Btn_BuyGems x4", g.Look());
        g.Tap("Btn_IAPShopClose");
        Assert.DoesNotContain("Btn_BuyGems", g.Look());
        g.NoExceptions();
    }

    /// <summary>
    /// Pack indices 0 to 3 map to button numbers 1 to 4; for example pack 2 taps the third button
    /// and expects 500 + GemPackValues[2] gems.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void APaidPackAddsItsGemsAndClosesTheShop(int pack)
    {
        var g = new SaveState().Start();
        // Clearing the log first means the analytics checks match only lines from this purchase.
        Debug.Lines.Clear();
        g.Tap("Btn_IAPShopOpen");
        PaidTap(g, "Btn_BuyGems", pack + 1);
        g.Wait(2);
        int gems = 500 + GameData.GemPackValues[pack];
        Assert.Equal(gems.ToString(), g.Text("GemText"));
        // A paid pack closes the shop, so no buy button remains in the dump.
        Assert.DoesNotContain("Btn_BuyGems", g.Look());
        Assert.Contains("Analytics: tappedGemPurchase pack=" + GameData.GemPackIds[pack], Log());
        Assert.Contains("Analytics: transaction productId=" + GameData.GemPackIds[pack], Log());
        Assert.Contains("Adjust: event YOUR_GEMS_BOUGHT_EVENT_TOKEN", Log());
        g.NoExceptions();
    }

    // Subscription
    [Fact]
    public void SubscriptionUnpaidChangesNothingPaidActivatesWithConfirmation()
    {
        var g = new SaveState().Start();
        OpenSubscriptionPopup(g);
        // This unpaid tap must leave the offer popup up, show no confirmation and keep isActive
        // false in the save.
        g.Tap("Btn_BuySubscription");
        g.Wait(0.5f);
        Assert.NotNull(g.Text("SubscriptionText"));
        Assert.Null(g.Text("SubscriptionConfirmationText"));
        Assert.False((bool)Json(g, "Subscription_v3.txt")["isActive"]);

        PaidTap(g, "Btn_BuySubscription");
        g.Wait(0.5f);
        Assert.Null(g.Text("SubscriptionText"));
        Assert.NotNull(g.Text("SubscriptionConfirmationText"));
        JObject sub = Json(g, "Subscription_v3.txt");
        // A paid purchase sets both flags, so the save records the subscription as current and as
        // ever held.
        Assert.True((bool)sub["isActive"] && (bool)sub["hasEverHad"]);
        g.Tap("Btn_CloseSubsciptionConfirmationPopup");
        Assert.Null(g.Text("SubscriptionConfirmationText"));
        g.NoExceptions();
    }

    [Fact]
    public void APaidSubscriptionMakesRunnersHalfAgainAsFast()
    {
        // A 10 s lap pays 5 s into each lap: 20 s hold two laps, three at 1.5 times the speed. A runner
        // dragged on starts its lap at 0 (a loaded one starts at a random point).
        var g = new SaveState { board = new[] { 0 } }.Start();
        g.Drag("Slot0", "TrackArea");
        // Income is measured from the moment the runner is on the track.
        BigInteger start = g.Money();
        g.Wait(20);
        BigInteger before = g.Money() - start;
        OpenSubscriptionPopup(g);
        PaidTap(g, "Btn_BuySubscription");
        // The start mark is reset after buying, so only income earned at the new speed is
        // compared.
        start = g.Money();
        g.Wait(20);
        Assert.True(before > 0);
        // Before holds two laps of pay, an even amount, so times 3 / 2 is exact: a lap paying 40
        // gives 80 before and 120 after.
        Assert.Equal(before * 3 / 2, g.Money() - start);
        g.NoExceptions();
    }

    [Theory]
    [InlineData(true, true, true)]
    public void DailyGiftFollowsSubscriptionAndDebugFlags(bool subscribed, bool noSubscription, bool testNotifications)
    {
        // Start takes a callback that sets debug flags before the game runs.
        var g = new SaveState { subscription = subscribed, everSubscribed = subscribed }
            .Start(c => c.Set("noSubscription", noSubscription).Set("testNotifications", testNotifications));
        g.Tap("Btn_MenuButton");
        g.Wait(0.5f);
        g.Tap("Btn_DailyGiftShow");
        // The only case has noSubscription on, so the award text must be absent despite the active
        // subscription.
        Assert.Equal(subscribed && !noSubscription, g.Text("SubscriptionAwardText") != null);
        g.Tap("Btn_DailyGiftCollect");
        g.Wait(2);
        // With the award suppressed the gift is 50 gems, so 550 is expected; an honoured
        // subscription would give 150, for 650.
        Assert.Equal((500 + (subscribed && !noSubscription ? 150 : 50)).ToString(), g.Text("GemText"));
        // Single requires exactly one scheduled reminder; testNotifications shortens its delay
        // from one day to one minute.
        var reminder = Assets.SimpleAndroidNotifications.NotificationManager.Scheduled.Single();
        Assert.Equal(testNotifications ? TimeSpan.FromMinutes(1) : TimeSpan.FromDays(1), reminder.Delay);
        g.NoExceptions();
    }

    // Saves
    [Fact]
    public void QuitAndStartAgainBringsTheGameBack()
    {
        // 1.000M is shown up to 1,000,999, so the laps paid during the restart leave the bank text alone.
        var g = new SaveState { trophies = 20, money = "1000000" }.Start();
        // Merges Slot1 into Slot0 and puts the result on the track, so the board line must show a
        // runner "(on track)".
        g.Drag("Slot1", "Slot0");
        g.Drag("Slot0", "TrackArea");
        g.Tap("Btn_DoubleSpeed");
        g.Tap("Btn_WatchVideo");
        g.Tap("Btn_MenuButton");
        g.Wait(0.5f);
        g.Tap("Btn_ToggleAudio", 2);
        g.Tap("Btn_OpenSubscriptionPopup");
        PaidTap(g, "Btn_BuySubscription");
        g.Tap("Btn_CloseSubsciptionConfirmationPopup");
        g.Tap("Btn_MapOpen");
        g.Tap("Btn_GotoGym");
        g.Tap("Btn_TrainingStart");
        g.Tap("Btn_ExitGym");
        g.Wait(1);
        // These texts and the board line are captured just before the restart and compared after
        // it.
        string[] shown = { "BankText", "GemText", "CapacityText", "RevenuePerSecondText", "LevelText" };
        var before = shown.Select(g.Text).ToList();
        string board = Board(g);

        var h = g.Restart();
        // The 3.2 second wait comes before any reading of the restarted game.
        h.Wait(3.2f);
        Assert.Equal(before, shown.Select(h.Text).ToList());
        Assert.Equal(board, Board(h));
        Assert.Contains("(on track)", board);
        // The timer still showing means the speed boost started before the restart was restored.
        Assert.NotNull(h.Text("TimerText"));
        h.Tap("Btn_MenuButton");
        h.Wait(0.5f);
        Assert.NotNull(h.Text("SFXOffIcon"));
        h.Tap("Btn_DailyGiftShow");
        Assert.NotNull(h.Text("SubscriptionAwardText"));
        h.Tap("Btn_MapOpen");
        h.Tap("Btn_GotoGym");
        // A stop button in the gym means training started before the restart is still running.
        Assert.Contains("Btn_TrainingStop", h.Look());
        h.NoExceptions();
    }

    [Fact]
    public void EverySaveFileIsReadBackIntoTheSameState()
    {
        // Every field is set away from its default, so a field the loader drops shows up as a
        // changed value.
        var s = new SaveState
        {
            money = "123456", gems = 321, trophies = 30, board = new[] { 2, 3, 1, 0, 4 }, onTrack = new[] { 1 },
            xp = 15, trackLevel = 2, trophySlots = 1, highestTrophies = 30, music = false, sfx = false,
            subscription = true, everSubscribed = true, giftCollected = DateTime.Now.AddHours(-3),
            speedLeft = 100, incomeLeft = 50, nextFreeRunner = DateTime.Now.AddMinutes(3),
            ranks = Enumerable.Range(1, SaveState.Characters).ToArray(), training = 2,
        };
        // Sets the fifth box flag, index 4.
        s.boxes[4] = true;
        // A fresh GUID folder per run keeps save files from other tests out of this one.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(dir);
        s.Write(dir);
        // The offline earnings file is excluded; every other written file becomes the expected
        // JSON, keyed by path.
        var written = Directory.GetFiles(dir).Where(f => !f.EndsWith("OfflineEarnings_v1.txt")).ToDictionary(f => f, f => JObject.Parse(File.ReadAllText(f)));

        var g = new Game(null, dir);
        g.Wait(0.1f);
        // Loading, then saving right away, must write back what was read.
        Core_Merge.SaveLoad.SaveGame();
        foreach (string f in written.Keys)
        {
            JObject saved = JObject.Parse(File.ReadAllText(f));
            foreach (var p in written[f].Properties())
            {
                // Money may grow by up to 100 while the game runs, and TimeRemaining timers may
                // drop by up to 1.5 seconds; secondsIntoLevel, lastSeenTime and slotCount are not
                // compared, and all other keys must match exactly.
                if (p.Name == "currency")
                    Assert.InRange((double)(BigInteger.Parse((string)saved[p.Name]) - BigInteger.Parse((string)p.Value)), 0, 100);
                else if (p.Name.EndsWith("TimeRemaining"))
                    Assert.InRange((float)saved[p.Name], (float)p.Value - 1.5f, (float)p.Value);
                else if (p.Name != "secondsIntoLevel" && p.Name != "lastSeenTime" && p.Name != "slotCount")
                    Assert.True(JToken.DeepEquals(p.Value, saved[p.Name]), f + "." + p.Name + ": " + p.Value + " became " + saved[p.Name]);
            }
        }
        g.NoExceptions();
    }

    [Theory]
    [InlineData(-1, false)]
    [InlineData(2, true)]
    public void AnOlderSaveGetsTheSubscriptionFileOnce(int slot14, bool hadSubscriptionSlot)
    {
        // No subscription file is written; the fourteenth board entry is either empty (-1) or
        // holds a runner (2), and hasEverHad must follow it.
        var g = new SaveState { withSubscriptionFile = false, board = new[] { 0, 0, 0, 0, -1, -1, -1, -1, -1, -1, -1, -1, -1, slot14 } }.Start();
        JObject sub = Json(g, "Subscription_v3.txt");
        Assert.Equal(hadSubscriptionSlot, (bool)sub["hasEverHad"]);
        Assert.False((bool)sub["isActive"]);
        // Slot 0 must still hold the level 0 Tortoise after the file is created.
        Assert.Equal("L0 Tortoise", g.Cell(0));
        g.NoExceptions();
    }

    // Pause and resume
    [Fact]
    public void ResumeAfterTimeAwayPaysAndInitializesPurchasingAgain()
    {
        var g = new SaveState().Start();
        Debug.Lines.Clear();
        AwayFor(g, 10);
        // Nulls every static non-public field of Purchaser, so resume must initialize the store
        // again for the later purchase to work.
        foreach (FieldInfo f in typeof(Purchaser).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            f.SetValue(null, null); // the store was lost while in the background
        g.Do("resume");
        Assert.NotNull(g.Text("OfflineEarningsText"));
        // The log must show that the store was initialized again during resume.
        Assert.Contains("Store: initialized", Log());
        g.Tap("Btn_CloseOfflineEarningsPopup");
        g.Tap("Btn_IAPShopOpen");
        PaidTap(g, "Btn_BuyGems");
        g.Wait(2);
        Assert.Equal((500 + GameData.GemPackValues[0]).ToString(), g.Text("GemText"));
        g.NoExceptions();
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(10, true)]
    public void OfflineEarningsOnResume(int minutesAway, bool subscribed)
    {
        var g = new SaveState { subscription = subscribed, everSubscribed = subscribed }.Start();
        BigInteger start = g.Money();
        AwayFor(g, minutesAway);
        g.Do("resume");
        // An absence under 2 minutes shows no offline popup, so the payment checks are skipped.
        if (minutesAway < 2)
        {
            Assert.Null(g.Text("OfflineEarningsText"));
            return;
        }
        // Pays half the seconds away at 10 a second, capped at 3600 seconds past 120 minutes; 10
        // minutes gives 10 × 300 = 3000.
        BigInteger pay = 10 * (minutesAway > 120 ? 3600 : minutesAway * 60 / 2);
        if (subscribed)
            pay = pay * 125 / 100;
        Assert.Equal(NumberConverter.Convert(pay), g.Text("OfflineEarningsText"));
        g.Tap("Btn_CloseOfflineEarningsPopup");
        // The money is credited once the popup is closed.
        Assert.Equal(start + pay, g.Money());
        g.NoExceptions();
    }

    // Analytics
    [Fact]
    public void GameEventsReachAnalyticsAndAttribution()
    {
        Debug.Lines.Clear();
        // A game started with no save runs the tutorial; these two buys and the merge are meant to
        // log the tutorial and unlock events.
        var n = new Game();
        n.Wait(3.2f);
        n.Tap("MainBuyButton");
        n.Tap("MainBuyButton");
        n.Drag("Slot1", "Slot0");

        // With 9 xp the merge and the four second wait are expected to bring up the level-up popup
        // closed next.
        var g = new SaveState { xp = 9, trophies = 20, highestTrophies = 20 }.Start();
        g.Drag("Slot1", "Slot0");
        g.Wait(4);
        g.Tap("Btn_CloseLevelUpPopup");
        g.Tap("Btn_ShopOpen");
        g.Tap("Btn_ShopTab", 2);
        g.Tap("Btn_BuyTrackUpgrade");
        g.Wait(1);
        g.Tap("Btn_DoubleSpeed");
        g.Tap("Btn_WatchVideo");
        OpenSubscriptionPopup(g);
        PaidTap(g, "Btn_BuySubscription");
        g.Tap("Btn_CloseSubsciptionConfirmationPopup");
        g.Tap("Btn_MapOpen");
        g.Tap("Btn_GotoGym");
        g.Tap("Btn_TrainingStart");
        g.Tap("Btn_TrainingStop");
        g.Tap("Btn_ExitGym");
        g.Tap("Btn_MapOpen");
        g.Tap("Btn_GotoRace");
        g.Wait(5);
        g.Tap("Btn_StartRace");
        // Sixty seconds are waited after the start so the race finishes and logs raceFinish.
        g.Wait(60);

        string log = Log();
        // Each game event must appear as its own analytics line, in any order.
        foreach (string e in new[] { "tutorialStageFinished stage=0", "runnerUnlocked level=1", "reachedLevel level=1",
                     "boughtTrackUpgrade upgrade=1", "speedUsed reason=speed", "tappedSubscriptionPurchase", "startTraining",
                     "stopTraining", "raceFinish" })
            Assert.Contains("Analytics: " + e, log);
        // Subscription and video events must also reach the other logged services.
        foreach (string e in new[] { "Davinci: purchaseSubscription", "Analytics: transaction productId=" + GameData.SubscriptionId,
                     "Facebook: event watchedVideo", "Facebook: event boughtSubscription", "Adjust: event YOUR_VIDEO_WATCHED_EVENT_TOKEN",
                     "Adjust: event YOUR_SUBSCRIPTION_EVENT_TOKEN", "Davinci: raceFinish" })
            Assert.Contains(e, log);
        g.NoExceptions();
    }

    // Debug options
    [Theory]
    [InlineData(false, false)]
    [InlineData(true, false)]
    [InlineData(true, true)]
    public void UABuildSpeedButtonGrantsMoneyGemsAndTrophies(bool uaBuild, bool getTrophies)
    {
        var g = new SaveState().Start(c => c.Set("uaBuild", uaBuild).Set("uaBuildGetTrophies", getTrophies));
        // A UA build starts with the music silent.
        Assert.Contains("Music: " + (uaBuild ? "silent" : "playing"), g.Look());
        g.Tap("Btn_DoubleSpeed");
        g.Wait(0.5f);
        JObject currency = Json(g, "Currency_v1.txt");
        // In a UA build the speed button grants 99999 gems and 4,000,000,000,000,000,000 money on
        // top of the 500 gems and 100000 money checked here.
        Assert.Equal(uaBuild ? 500 + 99999 : 500, (int)currency["gems"]);
        Assert.Equal(new BigInteger(100000 + (uaBuild ? 4000000000000000000 : 0)), BigInteger.Parse((string)currency["currency"]));
        // Trophies become 100 only when uaBuildGetTrophies is set.
        Assert.Equal(getTrophies ? 100 : 0, (int)currency["trophies"]);
        // The watch video button opens only outside a UA build, where the speed button leads to
        // the ad offer.
        Assert.Equal(!uaBuild, g.Look().Contains("Btn_WatchVideo"));
        g.NoExceptions();
    }

    [Fact]
    public void QuickSpawnDropsABoxEveryTwoSeconds()
    {
        var g = new SaveState { board = new int[0] }.Start(c => c.Set("quickSpawn", true));
        // The first check runs before any wait, so one box must already be on the board; each 2
        // second wait must add exactly one more.
        for (int boxes = 1; boxes <= 3; boxes++, g.Wait(2))
            Assert.Equal(boxes, Board(g).Split(" box").Length - 1);
        g.NoExceptions();
    }

    [Fact]
    public void QuickLevelUpClimbsToLevelTen()
    {
        var g = new SaveState().Start(c => c.Set("quickLevelUp", true));
        // Up to 40 rounds of 1.2 seconds, closing the level-up popup each time, until the level
        // text reads "11".
        for (int i = 0; i < 40 && g.Text("LevelText") != "11"; i++)
        {
            g.Wait(1.2f);
            g.Do("tap Btn_CloseLevelUpPopup");
        }
        Assert.Equal("11", g.Text("LevelText"));
        g.NoExceptions();
    }
}
