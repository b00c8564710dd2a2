/*
 * Tests the shop, track upgrades, boosts, rewarded videos, power-ups, offline earnings, daily gift
 * and side menu. Each test starts the app on a crafted SaveState and reads the console's look text
 * and the save JSON. Expected values come from the Core_Data lists and NumberConverter, so the
 * tests follow the game's tables, not fixed numbers. Many tests use TwoRunners, whose two level-3
 * runners give a known revenue per second. Texts and Tappable parse repeated look lines and the
 * Tap line, where "name xN" stands for N buttons of one name.
 */
using System;
using System.Linq;
using System.Numerics;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

/// <summary>Shop, track upgrades, boosts, rewarded videos, offline earnings, daily gift, side menu.</summary>
public class ShopAndRewardsTests
{
    // The shop's rule: level 0 is buyable from the start, level L (L > 0) once level L + 4 exists.
    private static int UnlockLevel(int level) => level == 0 ? 0 : 5 + level - 1;

    /// <summary>
    /// The animal for a level in the game's character list.
    /// </summary>
    private static Character Animal(int level) => Core_Data.CharacterList.CharacterOfLevel(level);

    /// <summary>
    /// A board cell as Game.Cell reads it, for example "L1 " followed by the level-1 animal's name.
    /// </summary>
    private static string Cell(int level) => "L" + level + " " + Animal(level).Name;

    /// <summary>
    /// The revenue text as the track shows it.
    /// </summary>
    private static string PerSecond(BigInteger rps) => NumberConverter.Convert(rps) + " PER SECOND";

    /// <summary>
    /// Reads money, gems and trophies from Currency_v1.txt.
    /// </summary>
    private static CurrencySaveData Wallet(Game g) => JsonUtility.FromJson<CurrencySaveData>(g.Save("Currency_v1.txt"));


    /// <summary>
    /// Every value of a repeated name, in look order. The Substring skips two spaces, the name, a
    /// colon and a space.
    /// </summary>
    private static string[] Texts(Game g, string name) => g.Look().Split('\n').Where(l => l.StartsWith("  " + name + ": ")).Select(l => l.Substring(name.Length + 4)).ToArray();

    /// <summary>How many of that name the "Tap:" line lists.</summary>
    private static int Tappable(Game g, string name) => g.TapLine().Substring(5).Split(", ")
        .Where(i => i == name || i.StartsWith(name + " x")).Sum(i => i == name ? 1 : int.Parse(i.Substring(name.Length + 2)));

    /// <summary>
    /// Taps the tab-th Btn_ShopTab. Tab 2 holds track upgrades and tab 3 holds boosts.
    /// </summary>
    private static void OpenShop(Game g, int tab) { g.Tap("Btn_ShopOpen"); g.Tap("Btn_ShopTab", tab); }

    /// <summary>Two pigs (level 3) running on the track.</summary>
    private static SaveState TwoRunners(int gems = 500) => new SaveState { board = new[] { 3, 3 }, onTrack = new[] { 0, 1 }, gems = gems, money = "1000" };

    /// <summary>
    /// Two level-3 runners at normal speed, with no power-ups.
    /// </summary>
    private static BigInteger TwoRunnersRps() => 2 * Animal(3).RevenuePerSecond;

    [Fact]
    public void ShopOpensWithBannerAndTabsSellsRunnersAndCloses()
    {
        var game = new SaveState { board = new[] { 0, 0 } }.Start();
        game.Tap("Btn_ShopOpen");
        // The banner is shown only while the shop is open.
        Assert.True(IronSource.Agent.IsBannerShown);
        // The second buy button is level 1's.
        game.Tap("Btn_BuyItem", 2);
        Assert.Contains(Cell(1), game.Look());
        Assert.Equal(100000 - Animal(1).StartPrice, game.Money());
        // Each purchase raises the price to 125%. For example, a start price of 1000 is shown as
        // 1250 next.
        Assert.Contains(NumberConverter.Convert(Animal(1).StartPrice * 125 / 100), Texts(game, "ShopItemPriceText"));

        game.Tap("Btn_ShopTab", 2);
        // Tab 2 lists no animals, only capacity upgrades.
        Assert.Empty(Texts(game, "ShopItemNameText"));
        Assert.NotEmpty(Texts(game, "UpgradeCapacityText"));
        game.Tap("Btn_ShopTab", 3);
        Assert.NotEmpty(Texts(game, "BoostNameText"));
        game.Tap("Btn_ShopClose");
        Assert.Null(game.Text("ShopMoneyText"));
        Assert.False(IronSource.Agent.IsBannerShown);
        game.NoExceptions();
    }

    [Theory, InlineData(0), InlineData(6), InlineData(9)]
    public void ShopEntriesUnlockByHighestLevel(int highest)
    {
        var game = new SaveState { highest = highest }.Start();
        game.Tap("Btn_ShopOpen");
        int count = Core_Data.CharacterList.NumberOfCharacters();
        var levels = Enumerable.Range(0, count);
        // With highest 6, levels 0, 1 and 2 are listed, since their unlock levels are 0, 5 and 6.
        Assert.Equal(levels.Where(l => UnlockLevel(l) <= highest).Select(l => Animal(l).Name), Texts(game, "ShopItemNameText"));
        // A locked entry shows its unlock level + 1, or TBA when that level is past the last
        // animal. With 12 animals, level 3 (unlock 7) shows "8" and level 8 (unlock 12) shows
        // "TBA".
        Assert.Equal(levels.Where(l => UnlockLevel(l) > highest).Select(l => UnlockLevel(l) < count ? (UnlockLevel(l) + 1).ToString() : "TBA"),
            Texts(game, "UnlockLevelText"));
    }

    [Fact]
    public void TrackUpgradeCostsGemsAddsCapacityAndMultipliesRevenue()
    {
        var game = TwoRunners(gems: 120).Start();
        TrackUpgrade first = Core_Data.TrackUpgradeList.UpgradeOfLevel(0);
        OpenShop(game, 2);
        game.Tap("Btn_BuyTrackUpgrade");
        Assert.Equal(120 - first.Price, Wallet(game).gems);
        // Two runners on 6 + 1 seats after the first upgrade.
        Assert.Equal("2/7", game.Text("CapacityText"));
        // RevenueMultiplier is a percentage, applied to the combined revenue of the runners.
        Assert.Equal(PerSecond(TwoRunnersRps() * first.RevenueMultiplier / 100), game.Text("RevenuePerSecondText"));

        game.Tap("Btn_ShopOpen");
        // Reopening the shop shows the first upgrade as DONE.
        Assert.Equal("DONE", game.Text("UpgradeDoneText"));
        game.Tap("Btn_BuyTrackUpgrade");   // the second costs 100
        Assert.Equal("NOT ENOUGH GEMS", game.Text("InfoText"));
        Assert.Equal(120 - first.Price, Wallet(game).gems);
        Assert.Contains("\"trackLevel\":1", game.Save("UnlockData_v1.txt"));
        game.NoExceptions();
    }

    [Theory, InlineData(0), InlineData(3), InlineData(8)]
    public void TrackUpgradesShowDoneBuyableOrLocked(int trackLevel)
    {
        var game = new SaveState { trackLevel = trackLevel }.Start();
        int upgrades = Core_Data.TrackUpgradeList.NumberOfUpgrades();
        OpenShop(game, 2);
        // With trackLevel 3 and N upgrades: 3 done, 1 buyable and N - 4 locked. With all of them
        // bought, none is buyable.
        Assert.Equal(trackLevel, Texts(game, "UpgradeDoneText").Length);
        Assert.Equal(trackLevel < upgrades ? 1 : 0, Tappable(game, "Btn_BuyTrackUpgrade"));
        Assert.Equal(Math.Max(0, upgrades - trackLevel - 1), Texts(game, "UpgradeLockedText").Length);
        // The track holds 6 seats, plus one for each upgrade.
        Assert.Equal("0/" + (6 + trackLevel), game.Text("CapacityText"));
    }

    [Fact]
    public void BoostPaysAMinutesRevenueTimesItsMinutesForGems()
    {
        var game = TwoRunners(gems: 200).Start();
        Boost small = Core_Data.BoostList.BoostOfIndex(0);
        // The first boost pays its minutes of revenue at the current rate. For example, 2 minutes
        // at 10 per second pays 1200.
        BigInteger payout = TwoRunnersRps() * 60 * small.MinutesOfBoost;
        OpenShop(game, 3);
        Assert.Equal(NumberConverter.Convert(payout), Texts(game, "BoostRevenueText")[0]);
        BigInteger before = game.Money();
        game.Tap("Btn_BuyBoost", 1);
        Assert.Equal(200 - small.Price, Wallet(game).gems);
        BigInteger laps = game.Money() - before - payout;   // runners may cross the line meanwhile
        Assert.True(laps >= 0 && laps % Animal(3).Revenue == 0);
        // Buying a boost closes the shop.
        Assert.Null(game.Text("ShopMoneyText"));

        OpenShop(game, 3);
        game.Tap("Btn_BuyBoost", 3);   // 400 gems
        Assert.Equal("NOT ENOUGH GEMS", game.Text("InfoText"));
        Assert.Equal(200 - small.Price, Wallet(game).gems);
    }

    [Fact]
    public void DoubleSpeedVideoGivesFiveMinutesOfFasterRunners()
    {
        // Restart does not wait past loading, so the wait follows.
        var game = TwoRunners().Start().Restart();   // a start without double speed must not shorten the next one
        game.Wait(3.2f);
        game.Tap("Btn_DoubleSpeed");
        // Tapping the button opens the video offer; watching it starts the five-minute timer.
        Assert.NotNull(game.Text("DoubleSpeedOffer"));
        game.Tap("Btn_WatchVideo");
        Assert.Equal("05:00", game.Text("TimerText"));
        Assert.Equal(PerSecond(2 * TwoRunnersRps()), game.Text("RevenuePerSecondText"));

        float lap = Animal(3).TimePerLap, seconds = 5 * lap;
        BigInteger before = game.Money();
        game.Wait(seconds);
        // Normal speed pays about 2 * seconds / lap laps, double speed twice as many.
        Assert.True(game.Money() - before > new BigInteger(1.5 * 2 * seconds / lap) * Animal(3).Revenue);
        game.NoExceptions();   // its end: SavedPowerUpsRunOutAndMultiplyTheRevenueText
    }

    /// <summary>
    /// Speed alone doubles revenue, income alone multiplies it by 5, and both together multiply it
    /// by 10.
    /// </summary>
    [Theory, InlineData(10f, 0f, 2), InlineData(-1f, 10f, 5), InlineData(10f, 10f, 10)]
    public void SavedPowerUpsRunOutAndMultiplyTheRevenueText(float speedLeft, float incomeLeft, int factor)
    {
        var save = TwoRunners();
        (save.speedLeft, save.incomeLeft) = (speedLeft, incomeLeft);
        var game = save.Start();
        Assert.Equal(PerSecond(factor * TwoRunnersRps()), game.Text("RevenuePerSecondText"));
        // The expected timer is 3.5 s below the saved time, for the start-up wait. For example, 10
        // s shows "00:06".
        Assert.Equal(speedLeft > 0 ? TimeSpan.FromSeconds(speedLeft - 3.5).ToString(@"mm\:ss") : null, game.Text("TimerText"));
        Assert.Equal(incomeLeft > 0, game.Text("MoreIncomeText") != null);
        game.Wait(Math.Max(speedLeft, incomeLeft));
        Assert.Equal(PerSecond(TwoRunnersRps()), game.Text("RevenuePerSecondText"));
        Assert.Null(game.Text("MoreIncomeText") ?? game.Text("TimerText"));
        // Once the speed power-up runs out, double speed is offered again.
        Assert.Equal(1, Tappable(game, "Btn_DoubleSpeed"));
    }

    [Fact]
    public void FreeRunnerOfferSpawnsTheAnimalAfterAVideo()
    {
        // The offer came due a minute ago. The first start uses the default four-animal board, and
        // the video is refused with NO EMPTY SLOTS.
        var save = new SaveState { highest = 7, nextFreeRunner = DateTime.Now.AddMinutes(-1) };
        var full = save.Start();
        full.Tap("Btn_ShopOpen");
        full.Tap("Btn_WatchVideoForFreeRunner");
        Assert.Equal("NO EMPTY SLOTS", full.Text("InfoText"));

        save.board = new[] { 0, 0 };
        var game = save.Start();
        Assert.NotNull(game.Text("FreeRunnerToasterText"));
        game.Tap("Btn_ShopOpen");
        game.Tap("Btn_WatchVideoForFreeRunner");
        Assert.NotNull(game.Text("FreeRunnerOffer"));
        game.Tap("Btn_WatchVideo");
        // With highest 7, the free runner is the level whose unlock level + 2 is 7: UnlockLevel 5,
        // so level 1.
        Assert.Contains(Cell(Enumerable.Range(0, 12).First(l => UnlockLevel(l) + 2 == 7)), game.Look());
        Assert.Null(game.Text("FreeRunnerToasterText"));
        // The next offer is 4 to 5 minutes after this one.
        var next = DateTime.Parse(JsonUtility.FromJson<PowerUpsSaveData>(game.Save("PowerUpData_v1.txt")).timeNextFreeRunnerOffer);
        Assert.InRange(next, DateTime.Now.AddMinutes(4), DateTime.Now.AddMinutes(5));
        game.NoExceptions();
    }

    [Theory, InlineData(true), InlineData(false)]
    public void NewHighestLevelMovesTheFreeRunnerOnlyWhileTheOfferIsUp(bool offerUp)
    {
        var game = new SaveState { highest = 7, board = new[] { 7, 7 }, nextFreeRunner = DateTime.Now.AddMinutes(offerUp ? -1 : 60) }.Start();
        // Merging two level-7 animals makes 8 the new highest.
        game.Drag("Slot1", "Slot0");
        game.Tap("Btn_ShopOpen");
        Assert.Equal(offerUp ? 1 : 0, Tappable(game, "Btn_WatchVideoForFreeRunner"));
        if (!offerUp)
            return;
        game.Tap("Btn_WatchVideoForFreeRunner");
        game.Tap("Btn_WatchVideo");
        // With highest 8, the free runner becomes level 2, since UnlockLevel(2) is 6.
        Assert.Contains(Cell(Enumerable.Range(0, 12).First(l => UnlockLevel(l) + 2 == 8)), game.Look());
    }

    [Fact]
    public void DancingSnailOnTheTrackOffersGemsThenFiveFoldIncome()
    {
        var game = TwoRunners(gems: 100).Start();
        game.Tap("Btn_MapOpen");
        // Waits 85 s away from the track for the snail to appear.
        game.Wait(85);
        Assert.StartsWith("No DancingSnail", game.Do("touch DancingSnail"));   // only on the track
        game.Tap("Btn_GotoLocation");
        game.Wait(3);
        Assert.StartsWith("Touched", game.Do("touch DancingSnail"));
        game.Wait(1);
        Assert.NotNull(game.Text("GemsOffer"));
        game.Tap("Btn_WatchVideo");
        // The gems offer pays 25.
        Assert.Equal(125, Wallet(game).gems);

        // The snail's next visit, 90 s later, makes the five-fold income offer.
        game.Wait(90);
        Assert.StartsWith("Touched", game.Do("touch DancingSnail"));
        game.Wait(1);
        Assert.NotNull(game.Text("MoreIncomeOffer"));
        game.Tap("Btn_WatchVideo");
        Assert.Equal(PerSecond(5 * TwoRunnersRps()), game.Text("RevenuePerSecondText"));
        Assert.Equal("5X INCOME", game.Text("MoreIncomeText"));
        game.NoExceptions();
    }

    [Fact]
    public void OfflineEarningsPopupCollectsOrDoublesOnRestartAndResume()
    {
        var game = new SaveState { money = "1000", revPerSecond = "100", lastSeen = DateTime.Now.AddHours(-3) }.Start();
        // Three hours away pays at most one hour: 100 × 3600.
        Assert.Equal(NumberConverter.Convert(100 * 3600), game.Text("OfflineEarningsText"));
        game.Tap("Btn_CloseAndDoubleOfflineEarnings");
        // Doubling pays 1000 + 720000.
        Assert.Equal(1000 + 2 * 100 * 3600, game.Money());
        Assert.Null(game.Text("OfflineEarningsText"));

        game.Do("pause");
        // Rewriting the save while paused makes the resume see 10 minutes away.
        var away = new OfflineEarningsSaveData { revPerSecond = "100", timestamp = DateTime.Now.AddMinutes(-10).ToString() };
        game.WriteSave("OfflineEarnings_v1.txt", JsonUtility.ToJson(away));
        game.Do("resume");
        BigInteger before = game.Money();
        game.Tap("Btn_CloseOfflineEarningsPopup");
        // Ten minutes pays half of 600 s, which is 30000, plus up to 2 s of slack.
        Assert.InRange(game.Money() - before, 100 * 300, 100 * 302);
        game.NoExceptions();
    }

    [Theory, InlineData(1, false), InlineData(60, false), InlineData(180, false), InlineData(180, true)]
    public void OfflinePayIsHalfTheTimeAwayAnHourPastTwoHoursPlusAQuarterWithSubscription(int minutes, bool subscription)
    {
        var game = new SaveState { money = "0", revPerSecond = "100", lastSeen = DateTime.Now.AddMinutes(-minutes), subscription = subscription }.Start();
        // Under 2 minutes away, no popup is shown.
        if (minutes < 2)
        {
            Assert.Null(game.Text("OfflineEarningsText"));
            return;
        }
        int bonus = subscription ? 125 : 100;
        // 60 minutes pays 100 × 1800 = 180000. 180 minutes pays 360000, or ×125/100 = 450000 with
        // a subscription.
        BigInteger expected = 100 * (minutes > 120 ? 3600 : minutes * 60 / 2) * bonus / 100;
        game.Tap("Btn_CloseOfflineEarningsPopup");
        Assert.InRange(game.Money(), expected, expected + 2 * bonus);
    }

    [Theory, InlineData(false, 50), InlineData(true, 150)]
    public void DailyGiftPaysGemsSchedulesAReminderAndWaitsADay(bool subscription, int gift)
    {
        var game = new SaveState { gems = 10, subscription = subscription }.Start();
        game.Tap("Btn_MenuButton");
        game.Wait(0.5f);
        Assert.Equal("READY", game.Text("GiftTimerText"));
        game.Tap("Btn_DailyGiftShow");
        Assert.Equal(subscription, game.Text("SubscriptionAwardText") != null);
        game.Tap("Btn_DailyGiftCollect");
        Assert.Equal(10 + gift, Wallet(game).gems);
        // Each start cancels all notifications, so exactly one reminder exists, set one day ahead.
        Assert.Equal(TimeSpan.FromDays(1), Assert.Single(NotificationManager.Scheduled).Delay);
        game.Wait(0.5f);
        Assert.Null(game.Text("GiftTimerText"));

        game.Tap("Btn_MenuButton");
        game.Wait(0.5f);
        // Just after collecting, the next gift is about 24 hours away.
        Assert.StartsWith("23:59:", game.Text("GiftTimerText"));
        game.Tap("Btn_DailyGiftShow");
        Assert.Equal("DAILY GIFT IS NOT READY TO COLLECT", game.Text("InfoText"));
        game.NoExceptions();
    }

    [Fact]
    public void DailyGiftCollectedUnderADayAgoIsNotReady()
    {
        var game = new SaveState { giftCollected = DateTime.Now.AddHours(-23) }.Start();
        game.Tap("Btn_MenuButton");
        game.Wait(0.5f);
        // With about an hour left, the timer shows 00:59 or 01:00, depending on the seconds since
        // start-up.
        Assert.Matches(@"^(00:59|01:00):\d\d$", game.Text("GiftTimerText"));
        game.Tap("Btn_DailyGiftShow");
        Assert.Equal("DAILY GIFT IS NOT READY TO COLLECT", game.Text("InfoText"));
    }

    [Fact]
    public void SideMenuTogglesMusicAndSoundAndKeepsThem()
    {
        var game = new SaveState().Start();
        game.Tap("Btn_MenuButton");
        game.Wait(0.5f);
        // Toggle 1 is music and toggle 2 is sound.
        game.Tap("Btn_ToggleAudio", 1);
        game.Tap("Btn_ToggleAudio", 2);
        Assert.Equal("SOUND OFF", game.Text("SFXOffIcon"));
        Assert.Contains("Music: silent", game.Look());
        var saved = JsonUtility.FromJson<UnlockSaveData>(game.Save("UnlockData_v1.txt"));
        Assert.False(saved.isMusicOn || saved.isSFXOn);
        game.Tap("Btn_MenuCloseOutOfArea");
        game.Wait(0.5f);
        // Closing the menu by tapping outside it hides the gift timer.
        Assert.Null(game.Text("GiftTimerText"));

        // The new start must read both settings back from UnlockData_v1.txt.
        game = game.Restart();
        game.Wait(3.2f);
        game.Tap("Btn_MenuButton");
        game.Wait(0.5f);
        Assert.Equal("MUSIC OFF", game.Text("MusicOffIcon"));
        Assert.Contains("Music: silent", game.Look());
        game.Tap("Btn_ToggleAudio", 1);
        Assert.Equal("MUSIC ON", game.Text("MusicOnIcon"));
        Assert.Contains("Music: playing", game.Look());
        game.NoExceptions();
    }
}
