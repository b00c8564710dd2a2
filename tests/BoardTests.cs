/*
 * Drives a Game through taps, drags and waits, then checks what it shows through Look, Text, Cell
 * and Money and what it saves by parsing Save output with JsonUtility.FromJson into the save
 * types. Each test starts either from a new Game, which runs the tutorial from the beginning, or
 * from a SaveState whose Start builds a game from chosen board levels, stage, XP and money.
 * Expected prices, revenues, XP and lap times come from the Character data and GameData rather
 * than fixed numbers, so the tests follow changes to those tables.
 */
using System;
using System.Linq;
using System.Numerics;
using UnityEngine;
using Xunit;

public class BoardTests
{
    /// <summary>
    /// InfoText expected when a tap or drag falls outside the current tutorial step.
    /// </summary>
    const string Blocked = "COMPLETE THE TUTORIAL";

    static Character C(int level) => Core_Data.CharacterList.CharacterOfLevel(level);
    /// <summary>
    /// Reads the step from what the game writes to Tutorial_v1.txt, so a step counts only once it
    /// has been saved.
    /// </summary>
    static int Stage(Game g) => JsonUtility.FromJson<TutorialSaveDate>(g.Save("Tutorial_v1.txt")).tutorialStage;
    static SlotSaveData Slots(Game g) => JsonUtility.FromJson<SlotSaveData>(g.Save("SlotData_v1.txt"));
    /// <summary>
    /// Counts the " | " parts of the first Look line starting "Board: ", e.g. "Board: a | b | c"
    /// gives 3; First throws if no such line exists.
    /// </summary>
    static int SlotCount(Game g) => g.Look().Split('\n').First(l => l.StartsWith("Board: ")).Split(" | ").Length;
    /// <summary>
    /// Sums the first level+1 entries of GameData.ExtraXPToLevel, e.g. level 0 takes only the first
    /// entry; used as the XP total at which the next level up is reached.
    /// </summary>
    static int XPToNextLevel(int level) => GameData.ExtraXPToLevel.Take(level + 1).Sum();
    /// <summary>
    /// The tests take a merge into level n to award 2^n XP, e.g. XPOf(3) = 8, and set xp that far
    /// below a threshold so one merge lands on it exactly.
    /// </summary>
    static int XPOf(int level) => (int)Math.Pow(2, level);

    // Past the tutorial, no map, no trophy slot: 4 slots plus one per XP level up to 7.
    static SaveState S(params int[] board) => new SaveState { board = board, map = false, trophySlots = -1 };

    /// <summary>
    /// Restart returns a new Game; 3.2 s clears the loading screen, which the first test shows ends
    /// between 2.9 s and 3.1 s.
    /// </summary>
    static Game Restart(Game g)
    {
        g = g.Restart();
        g.Wait(3.2f);
        return g;
    }

    [Fact]
    public void NewGameLoadsForThreeSecondsThenTheTutorialPointsAtTheBuyButton()
    {
        var g = new Game();
        g.Wait(2.9f);
        Assert.StartsWith("== LOADING", g.Look());
        Assert.Contains("Music: silent", g.Look());
        g.Wait(0.2f);
        string look = g.Look();
        Assert.StartsWith("== TRACK", look);
        Assert.Contains("Music: playing", look);
        Assert.Contains("Tutorial: the arrow points at MainBuyButton", look);
        // Outside the tutorial's step the menu tap is refused, and the menu's close target never
        // appears among the tappable names.
        g.Tap("Btn_MenuButton");
        Assert.Equal(Blocked, g.Text("InfoText"));
        Assert.DoesNotContain("Btn_MenuCloseOutOfArea", g.TapLine());
        g.NoExceptions();
    }

    [Fact]
    public void TutorialFirstStepsSaveEachStepAndAResumeKeepsTheStep()
    {
        var g = new Game();
        g.Wait(3.1f);
        g.Tap("MainBuyButton");
        Assert.Equal(1, Stage(g));
        g.Tap("MainBuyButton");
        Assert.Equal(2, Stage(g));
        g.Drag("Slot1", "Slot0");
        Assert.Equal(3, Stage(g));
        // The new-animal popup's close button only becomes tappable after about 2 s, as the merge
        // test shows.
        g.Wait(2.1f);
        g.Tap("Btn_CloseNewAnimalPopup");
        g.Drag("Slot0", "TrackArea");
        Assert.Equal(4, Stage(g));
        // One lap of the level 1 runner moves the tutorial to step 5.
        g.Wait(C(1).TimePerLap);
        Assert.Equal(5, Stage(g));
        g = Restart(g);
        Assert.Contains("Tutorial: the arrow points at Slot0", g.Look());
        g.Tap("Slot0");
        Assert.Equal(6, Stage(g));
        Assert.Equal("L1 " + C(1).Name, g.Cell(0));
        Assert.DoesNotContain("Tutorial:", g.Look());
        g.NoExceptions();
    }

    [Fact]
    public void TutorialShowsShopAtLevelFiveMapAtSixThenRaceAndGymSteps()
    {
        // Two level 4 animals merge into level 5, which brings the shop step; merging the two
        // level 5 animals later brings the map step.
        var g = new SaveState { stage = 6, highest = 4, board = new[] { 4, 4, 5 }, shop = false, map = false, snail = false }.Start();
        Assert.DoesNotContain("Btn_ShopOpen", g.TapLine());
        g.Drag("Slot1", "Slot0");
        Assert.Equal(7, Stage(g));
        Assert.Contains("the arrow points at Btn_ShopOpen", g.Look());
        g.Tap("Btn_ShopOpen");
        g.Tap("Btn_ShopClose");
        Assert.Equal(8, Stage(g));
        g.Drag("Slot0", "Slot2");
        Assert.Contains("the arrow points at Btn_MapOpen", g.Look());
        g.Tap("Btn_MapOpen");
        Assert.Contains("RaceFinger shown", g.Look());
        g = Restart(g);                       // the race step resumes at the map step
        Assert.Contains("the arrow points at Btn_MapOpen", g.Look());
        g.Tap("Btn_MapOpen");
        g.Tap("Btn_GotoRace");
        Assert.Equal(11, Stage(g));
        g = Restart(g);                       // back on the track: the map again, then the gym
        Assert.Equal(12, Stage(g));
        g.Tap("Btn_MapOpen");
        Assert.Contains("GymFinger shown", g.Look());
        // During the gym step the race button is refused with the tutorial message.
        g.Tap("Btn_GotoRace");
        Assert.Equal(Blocked, g.Text("InfoText"));
        g.Tap("Btn_GotoGym");
        Assert.Contains("StartTrainingFinger shown", g.Look());
        g.Tap("Btn_TrainingStart");
        Assert.Equal(15, Stage(g));
        Assert.DoesNotContain("Tutorial:", g.Look());
        g.NoExceptions();
    }

    [Fact]
    public void BuyingChargesThePricePlacesTheAnimalAndRaisesThePrice()
    {
        // Slots 0 and 1 are full, so the bought animal lands in slot 2, the first empty one.
        var g = S(2, 2).Start();
        BigInteger before = g.Money();
        g.Tap("MainBuyButton");
        Assert.Equal("L0 " + C(0).Name, g.Cell(2));
        Assert.Equal(before - C(0).StartPrice, g.Money());
        // The next price is the start price times 125 / 100 in whole numbers, e.g. 80 becomes 100.
        Assert.Equal((C(0).StartPrice * 125 / 100).ToString(), g.Text("MainBuyPriceText"));
        g.Tap("Btn_ShopOpen");
        g.Tap("Btn_BuyItem", 2);
        Assert.Equal("L1 " + C(1).Name, g.Cell(3));
        Assert.Equal(before - C(0).StartPrice - C(1).StartPrice, g.Money());
        // Slot 3 was the last of the four slots, so any further purchase finds no room.
        g.Tap("Btn_BuyItem", 1);
        Assert.Equal("NO EMPTY SLOTS", g.Text("InfoText"));
        g.NoExceptions();
    }

    [Fact]
    public void PriceRisesAQuarterPerPurchaseAndIsKeptAfterARestart()
    {
        var g = S().Start();
        BigInteger start = C(0).StartPrice;
        for (int n = 1; n <= 3; n++)
        {
            BigInteger shown = BigInteger.Parse(g.Text("MainBuyPriceText"));
            BigInteger before = g.Money();
            g.Tap("MainBuyButton");
            Assert.Equal(before - shown, g.Money());
            // Expected price is start * floor(1.25^n * 100) / 100: n = 1 gives *125, n = 2 gives
            // *156 (156.25 cut), n = 3 gives *195 (195.3125 cut).
            Assert.Equal(start * new BigInteger(Math.Pow(1.25, n) * 100) / 100, BigInteger.Parse(g.Text("MainBuyPriceText")));
        }
        string last = g.Text("MainBuyPriceText");
        g = Restart(g);
        Assert.Equal(last, g.Text("MainBuyPriceText"));
    }

    /// <summary>
    /// Both rows have no money; with a free slot the money message shows, with all four slots full
    /// the slot message shows instead, so the slot check comes first.
    /// </summary>
    [Theory]
    [InlineData("0", true, "NOT ENOUGH MONEY")]
    [InlineData("0", false, "NO EMPTY SLOTS")]
    public void BuyingNeedsMoneyAndAnEmptySlot(string money, bool freeSlot, string message)
    {
        var s = S(freeSlot ? new[] { 1, 1, 1 } : new[] { 1, 1, 1, 1 });
        s.money = money;
        var g = s.Start();
        string board = g.Look().Split('\n').First(l => l.StartsWith("Board"));
        g.Tap("MainBuyButton");
        Assert.Equal(message, g.Text("InfoText"));
        Assert.Equal(BigInteger.Parse(money), g.Money());
        // A refused purchase leaves money and the board line unchanged.
        Assert.Contains(board, g.Look());
    }

    [Fact]
    public void MergeOpensTheNewAnimalPopupThenSwapAndMove()
    {
        var s = S(1, 1, 3);
        s.highest = 1;
        var g = s.Start();
        g.Drag("Slot1", "Slot0");
        Assert.Equal("L2 " + C(2).Name, g.Cell(0));
        Assert.Equal("empty", g.Cell(1));
        // The saved xp equals the XP of level 2, the level the merge produced.
        Assert.Equal(C(2).XP, Slots(g).xp);
        Assert.Equal(C(2).Name, g.Text("NewAnimalNameText"));
        g.Drag("Slot0", "Slot2");                 // different levels swap
        Assert.StartsWith("L3 ", g.Cell(0));
        Assert.StartsWith("L2 ", g.Cell(2));
        g.Drag("Slot2", "Slot1");                 // an empty slot: a move
        Assert.Equal(new[] { 3, 2, -1 }, Slots(g).lvl.Take(3));
        g.Wait(1.8f);
        // At 1.8 s the close button is not yet tappable; Do replies with a line starting "No"
        // instead of throwing.
        Assert.StartsWith("No Btn_CloseNewAnimalPopup", g.Do("tap Btn_CloseNewAnimalPopup"));
        g.Wait(0.2f);
        g.Tap("Btn_CloseNewAnimalPopup");
        Assert.Null(g.Text("NewAnimalNameText"));
        g.NoExceptions();
    }

    [Theory]
    [InlineData("top", "MORE ANIMALS COMING NEXT UPDATE")]
    [InlineData("box", null)]
    [InlineData("track", null)]
    public void DropsThatLeaveBothAnimalsWhereTheyWere(string onto, string message)
    {
        // Two top-level animals cannot merge and report a message; a box or a runner in slot 1
        // turns the drop down with no message.
        int level = onto == "top" ? SaveState.Characters - 1 : 0;
        var s = S(level, level);
        if (onto == "box") s.boxes[1] = true;
        if (onto == "track") s.onTrack = new[] { 1 };
        var g = s.Start();
        string c0 = g.Cell(0), c1 = g.Cell(1);
        g.Drag("Slot0", "Slot1");
        Assert.Equal(c0, g.Cell(0));
        Assert.Equal(c1, g.Cell(1));
        Assert.Equal(message, g.Text("InfoText"));
    }

    [Fact]
    public void RunnersPayOncePerLapWithAFloaterAndComeBackOnATap()
    {
        var g = S(0, 0).Start();
        g.Drag("Slot0", "TrackArea");
        g.Drag("Slot1", "TrackArea");
        Assert.EndsWith("(on track)", g.Cell(0));
        Assert.Equal("2/6", g.Text("CapacityText"));
        Assert.Equal(NumberConverter.Convert(2 * C(0).RevenuePerSecond) + " PER SECOND", g.Text("RevenuePerSecondText"));
        BigInteger before = g.Money();
        int laps = 10;
        // Two runners over 9.55 lap times are expected to have paid ten laps each, so the money
        // check also fixes when in a lap a runner pays.
        g.Wait((laps - 0.45f) * C(0).TimePerLap);
        Assert.Equal(before + 2 * laps * C(0).Revenue, g.Money());
        Assert.Equal(NumberConverter.Convert(C(0).Revenue), g.Text("RevenueFloater(Clone)"));
        g.Tap("Slot0");
        Assert.Equal("L0 " + C(0).Name, g.Cell(0));
        Assert.Equal("1/6", g.Text("CapacityText"));
        Assert.Equal(NumberConverter.Convert(C(0).RevenuePerSecond) + " PER SECOND", g.Text("RevenuePerSecondText"));
        // Slot 0 left the track, so the saved track data lists only slot 1.
        Assert.Equal(new[] { 1 }, JsonUtility.FromJson<TrackSaveData>(g.Save("TrackData_v1.txt")).slot);
        g.NoExceptions();
    }

    [Theory]
    [InlineData(2)]
    public void TheTrackTakesSixRunnersPlusTheTrackLevel(int trackLevel)
    {
        // With track level 2 the capacity is 8; nine level 0 animals fill slots 0 to 8, with slots
        // 0 to 7 running.
        int capacity = 6 + trackLevel;
        var s = S(Enumerable.Repeat(0, capacity + 1).ToArray());
        s.trackLevel = trackLevel;
        s.trophySlots = 3;                         // with XP level 3: 10 slots, the last a trophy slot
        s.xp = XPToNextLevel(2);
        s.onTrack = Enumerable.Range(0, capacity).ToArray();
        var g = s.Start();
        string last = "Slot" + capacity;
        // Slot 8 is refused while all eight places are taken; after slot 0 comes back the same
        // drag succeeds.
        g.Drag(last, "TrackArea");
        Assert.Equal("TRACK AT FULL CAPACITY", g.Text("InfoText"));
        Assert.DoesNotContain("on track", g.Cell(capacity));
        g.Tap("Slot0");
        g.Drag(last, "TrackArea");
        Assert.EndsWith("(on track)", g.Cell(capacity));
        Assert.Equal(capacity + "/" + capacity, g.Text("CapacityText"));
    }

    [Fact]
    public void SellingPaysBackTheStartPriceNotThePricePaid()
    {
        var g = S(1).Start();
        g.Tap("MainBuyButton");
        // The price shown after the first purchase is what the second purchase pays.
        BigInteger paid = BigInteger.Parse(g.Text("MainBuyPriceText"));
        g.Tap("MainBuyButton");
        BigInteger before = g.Money();
        g.Drag("Slot2", "TrashArea");
        Assert.Equal("empty", g.Cell(2));
        Assert.True(paid > C(0).StartPrice);
        // Selling returns the start price of the animal's level, not the raised price paid for it.
        Assert.Equal(before + C(0).StartPrice, g.Money());
        g.Drag("Slot0", "TrashArea");
        Assert.Equal(before + C(0).StartPrice + C(1).StartPrice, g.Money());
        // A saved level of -1 marks the sold slot as empty.
        Assert.Equal(-1, Slots(g).lvl[0]);
    }

    [Fact]
    public void BoxesDropEveryFiveSecondsPlusTheHighestLevelAndOpenOnATap()
    {
        var s = S();
        s.highest = 6;
        var g = s.Start();
        // Polls in 0.2 s steps for up to 12 s until the first box appears.
        for (int i = 0; i < 60 && g.Cell(0) != "box"; i++)
            g.Wait(0.2f);
        Assert.Equal("box", g.Cell(0));
        // With highest level 6 the gap is 5 + 6 = 11 s: still empty at 10.6 s, a box by 11.2 s.
        g.Wait(5 + 6 - 0.4f);
        Assert.Equal("empty", g.Cell(1));
        g.Wait(0.6f);
        Assert.Equal("box", g.Cell(1));
        g.Tap("Slot0");
        g.Wait(0.3f);
        // An opened box holds a level 0 or level 1 animal.
        Assert.Matches("^L[01] ", g.Cell(0));
        Assert.False(Slots(g).isBox[0]);
        g.NoExceptions();
    }

    [Theory]
    [InlineData(7, false)]
    [InlineData(8, true)]
    public void BoxesDropOnlyWhileTheTutorialDoesNotWait(int stage, bool drops)
    {
        var s = S();
        s.stage = stage;
        // Highest level 5 gives a 10 s gap, so a box is due within the 12 s wait unless step 7
        // holds it back.
        s.highest = 5;
        var g = s.Start();
        g.Wait(12f);
        Assert.Equal(drops, g.Cell(0) == "box");
    }

    [Fact]
    public void EnoughXPOpensTheLevelUpPopupWithGemsAndASlot()
    {
        var s = S(2, 2);
        s.gems = 0;
        // XP starts 8 short of the first threshold; merging two level 2 animals into level 3
        // awards exactly those 8.
        s.xp = XPToNextLevel(0) - XPOf(3);
        var g = s.Start();
        g.Drag("Slot1", "Slot0");
        g.Wait(1.1f);
        Assert.Equal("2", g.Text("NewLevelText"));
        g.Wait(1.8f);
        Assert.DoesNotContain("Btn_CloseLevelUpPopup", g.TapLine());
        g.Wait(0.2f);
        g.Tap("Btn_CloseLevelUpPopup");
        g.Wait(1f);
        Assert.Null(g.Text("NewLevelText"));
        // Level 2 paid 100 gems from 0 and added a fifth slot.
        Assert.Equal("100", g.Text("GemText"));
        Assert.Equal("2", g.Text("LevelText"));
        Assert.Equal(5, SlotCount(g));
        g.NoExceptions();
    }

    [Theory]
    [InlineData(2, 0)]
    [InlineData(3, 0)]
    [InlineData(2, 1)]
    [InlineData(19, 0)]  // the last level up: there is no next level for the bar
    public void LevelUpsAtTheXPThresholdAddASlotUpToSeven(int level, int xpShort)
    {
        var s = S(1, 1);
        // XP sits exactly at the threshold minus a level 2 merge, less xpShort, so xpShort 0
        // levels up and 1 stays just short.
        s.xp = XPToNextLevel(level) - XPOf(2) - xpShort;
        var g = s.Start();
        int slots = SlotCount(g);
        // The starting slot count is 4 plus the XP level, capped at 7 slots.
        Assert.Equal(4 + Math.Min(level, 3), slots);
        g.Drag("Slot1", "Slot0");
        g.Wait(3.1f);
        bool up = xpShort == 0;
        Assert.Equal(up, g.Text("LevelUpTitle") != null);
        // A slot reward only comes with a level up to at most level 3.
        bool more = up && level + 1 <= 3;
        Assert.Equal(more, g.Text("SlotRewardText") != null);
        if (up)
            g.Tap("Btn_CloseLevelUpPopup");
        g.Wait(1f);
        Assert.Equal(slots + (more ? 1 : 0), SlotCount(g));
        g.NoExceptions();
    }

    [Fact]
    public void InfoBarShowsAMessageThenFadesOut()
    {
        var g = S(0, 0, 0, 0).Start();
        g.Tap("MainBuyButton");
        Assert.Equal("NO EMPTY SLOTS", g.Text("InfoText"));
        // The message is still shown at 1.9 s and gone by 2.9 s.
        g.Wait(1.9f);
        Assert.Equal("NO EMPTY SLOTS", g.Text("InfoText"));
        g.Wait(1f);
        Assert.Null(g.Text("InfoText"));
    }

    [Theory]
    [InlineData(2, "drag Slot1 Slot2", Blocked, 2)]
    [InlineData(2, "drag Slot1 Slot0", null, 3)]
    [InlineData(3, "drag Slot0 Slot1", Blocked, 3)]
    [InlineData(3, "drag Slot0 TrackArea", null, 4)]
    [InlineData(4, "tap MainBuyButton", "NOT ENOUGH MONEY", 4)]
    [InlineData(4, "tap Btn_MenuButton", Blocked, 4)]
    [InlineData(5, "tap Slot1", Blocked, 5)]
    [InlineData(5, "tap Slot0", null, 6)]
    public void TheTutorialLetsOnlyItsOwnStepThrough(int stage, string command, string message, int after)
    {
        // With no money, step 4 lets the buy through to the money check, while the menu is
        // refused.
        var s = new SaveState { stage = stage, money = "0", highest = 1, shop = false, map = false, speed = false, offline = false, snail = false, trophySlots = -1 };
        s.board = stage == 2 ? new[] { 0, 0 } : new[] { 1, 0 };
        if (stage == 5) s.onTrack = new[] { 0 };
        var g = s.Start();
        // Do reports "Tapped" or "Dragged" even when the tutorial refuses the action; the refusal
        // only shows in InfoText and the unchanged step.
        Assert.Matches("^(Tapped|Dragged)", g.Do(command));
        Assert.Equal(message, g.Text("InfoText"));
        Assert.Equal(after, Stage(g));
    }
}
