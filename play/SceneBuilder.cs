// The game's scene, built in code in the plainest working form: one object per manager, the
// screens and popups wired into the fields that show and hide them, the prefabs under one
// inactive root, and the game data (GameData.cs). Inspector values go in through Inspector.Set.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>
    /// The GameConfig of the latest Build, kept so Load can pass it to the hook; null until Build
    /// has run and replaced by each later build.
    /// </summary>
    private static GameConfig builtConfig;

    /// <summary>Builds and loads the scene; the hook may set GameConfig's debug flags (uaBuild,
    /// quickSpawn, quickLevelUp, noSubscription, testNotifications, uaBuildGetTrophies) before
    /// anything awakes.</summary>
    public static void Load(Action<GameConfig> configure = null)
    {
        // Build and the hook share the one callback given to Host.LoadScene, so the hook always
        // receives the config of the scene just built.
        Host.LoadScene(() =>
        {
            Build();
            // A null hook is skipped, leaving GameConfig's fields as Build set them.
            configure?.Invoke(builtConfig);
        });
    }

    /// <summary>Builds the whole scene. Called inside Host.LoadScene.</summary>
    public static void Build()
    {
        #region Core holders (first, so their statics are filled before anything else awakes)

        // Each Manager call makes a new active root object named after the type and adds that
        // component to it.
        Manager<Core_Ads>();
        Manager<Core_Analytics>();
        Manager<Core_Audio>();
        Manager<Core_Data>();
        Manager<Core_Gym>();
        Manager<Core_IAP>();
        Manager<Core_Map>();
        Manager<Core_Merge>();
        Manager<Core_Race>();
        Manager<Core_Track>();

        #endregion

        #region Managers, one object each, never hidden

        // Only managers that later get fields wired are kept in locals; the others are created so
        // that their components exist in the scene.
        var characterManager = Manager<CharacterManager>();
        var dailyGift = Manager<DailyGift>();
        var snailManager = Manager<DancingSnailManager>();
        var gameConfig = Manager<GameConfig>();
        var infoBarManager = Manager<InfoBarManager>();
        Manager<Notifications>();
        var offlineEarnings = Manager<OfflineEarningsManager>();
        var playerCurrency = Manager<PlayerCurrency>();
        var powerUps = Manager<PowerUps>();
        Manager<SaveLoad>();
        var shopManager = Manager<ShopManager>();
        Manager<ShopValues>();
        var shopVideos = Manager<ShopVideos>();
        var sideMenu = Manager<SideMenu>();
        var slotDecisions = Manager<SlotDecisions>();
        var slotManager = Manager<SlotManager>();
        var slotPositioner = Manager<SlotPositioner>();
        var spawner = Manager<Spawner>();
        var tutorialManager = Manager<TutorialManager>();
        var uiManager = Manager<UIManager>();
        var unlockManager = Manager<UnlockManager>();
        var xpManager = Manager<XPManager>();

        Manager<AdManager>();
        Manager<AdManager_IronSource>();
        var adPopup = Manager<AdPopup>();
        Manager<InterstitialVideos>();

        var adjustManager = Manager<AdjustManager>();
        Manager<AnalyticsManager>();
        Manager<FacebookManager>();

        var audioManager = Manager<AudioManager>();
        var music = Manager<Audio_Music>();
        var sfx = Manager<Audio_SFX>();

        var boostList = Manager<BoostList>();
        var characterList = Manager<CharacterList>();
        var trackUpgradeList = Manager<TrackUpgradeList>();

        var gymManager = Manager<GymManager>();

        var iapProducts = Manager<IAPProducts>();
        Manager<Purchaser>();
        var iapShop = Manager<IAPShop>();
        var subscription = Manager<Subscription>();

        var screenManager = Manager<ScreenManager>();

        Manager<OpposingTeams>();
        var raceCamera = Manager<RaceCamera>();
        var raceCardManager = Manager<RaceCardManager>();
        Manager<RaceFlow>();
        var raceManager = Manager<RaceManager>();
        Manager<TrophyManager>();

        var trackCapacity = Manager<TrackCapacity>();
        var trackManager = Manager<TrackManager>();
        var trackUpgrades = Manager<TrackUpgrades>();

        var shopTabs = Manager<ShopTabs>();
        var shopTrackUpgrades = Manager<ShopManager_TrackUpgrades>();
        var shopBoosts = Manager<ShopManager_Boosts>();

        // The SDKs' scene objects.
        Manager<SpitfireApi.Spitfire>();
        // Kept so it can be set into the adjust field in the wiring section.
        var adjust = Manager<com.adjust.sdk.Adjust>();

        #endregion

        #region Camera, loading screen, foreground canvas

        Comp<Camera>("MainCamera");

        // The loading screen is an active root holding one text; the same object goes to
        // GameConfig and Audio_SFX below, and its name must stay LoadingScreen because
        // GameConsole.LocationName matches that name to report LOADING.
        GameObject loadingScreen = Obj("LoadingScreen");
        Label("LoadingText", loadingScreen.transform, "LOADING...");

        // Used only as UIManager's foregroundCanvas.
        Canvas foregroundCanvas = Comp<Canvas>("ForegroundCanvas");

        #endregion

        #region Track world: runners on the track and the dancing snail (stays active)

        // Track3DCamera and TrackWorld are plain roots; TrackItemsRoot sits under TrackWorld and
        // is handed to both ScreenManager and TrackManager.
        GameObject track3dCamera = Obj("Track3DCamera");
        GameObject trackWorld = Obj("TrackWorld");
        GameObject trackItemsRoot = Obj("TrackItemsRoot", trackWorld.transform);

        // The snail starts inactive under TrackWorld; DancingSnailManager gets it with a start
        // position in the wiring section.
        GameObject snailObj = Obj("DancingSnail", trackWorld.transform, false);
        var snailDance = Clip("dance", 8f);
        var snailTapped = Clip("tapped", 0.5f);
        // Both clips are registered under their own names; no default clip is set for the snail.
        var snailAnim = AnimationWith(snailObj, snailDance, snailTapped);
        snailObj.AddComponent<Collider>().radius = 40f;
        GameObject snailModel = Obj("SnailModel", snailObj.transform);
        // Set returns the component itself, so the whole chain ends with the DancingSnail stored
        // in snail.
        var snail = snailObj.AddComponent<DancingSnail>()
            .Set("anim", snailAnim)
            .Set("parentTransform", snailModel.transform)
            .Set("dancingClip", snailDance)
            .Set("tappedClip", snailTapped);

        #endregion

        #region Track canvas: board, track and trash areas, buy button, unlockable buttons

        GameObject trackCanvasObj = Obj("TrackCanvas");
        // The canvas becomes UIManager's mainCanvas and the raycaster ScreenManager's
        // trackCanvasRaycaster.
        Canvas trackCanvas = trackCanvasObj.AddComponent<Canvas>();
        GraphicRaycaster trackRaycaster = trackCanvasObj.AddComponent<GraphicRaycaster>();
        Transform tc = trackCanvasObj.transform;

        // Three sprite objects shared by all 14 slots, so every slot points at the same instances.
        var standardSlotSprite = new Sprite { name = "SlotStandard" };
        var subscriptionSlotSprite = new Sprite { name = "SlotSubscription" };
        var trophySlotSprite = new Sprite { name = "SlotTrophy" };
        // All 14 slots are created up front at their places in the 14-slot grid; SlotPositioner
        // receives the layouts for 4 to 14 slots in the wiring section.
        List<Vector3> fullBoard = GameData.SlotPositions(14);
        var slots = new List<Slot>();
        // Slot i is named "Slot" + i and given slotNumber i, so Slot0..Slot13 are the names to tap
        // and the order GameConsole's board uses; slots[0] and slots[1] also become
        // TutorialManager's slot0 and slot1.
        for (int i = 0; i < 14; i++)
        {
            GameObject slotObj = Obj("Slot" + i, tc).At(fullBoard[i]);
            Image slotImage = slotObj.AddComponent<Image>();
            slotImage.sprite = standardSlotSprite;
            Slot slot = slotObj.AddComponent<Slot>();
            // The trophy text starts hidden and empty, while the TrophyLock child starts shown.
            Text slotTrophyText = Label("SlotTrophyText", slotObj.transform, "", false);
            GameObject trophyLock = Obj("TrophyLock", slotObj.transform);
            slot.Set("spriteImage", slotImage)
                .Set("standardSprite", standardSlotSprite)
                .Set("subscriptionSprite", subscriptionSlotSprite)
                .Set("slotNumber", i)
                .Set("trophySprite", trophySlotSprite)
                .Set("trophyText", slotTrophyText)
                .Set("trophyLock", trophyLock);
            slots.Add(slot);
        }

        // The track area is TutorialManager's track target and the parent of the drag highlight
        // that SlotDecisions receives.
        GameObject trackArea = Obj("TrackArea", tc).At(540, 1500);
        trackArea.AddComponent<TrackArea>();
        trackArea.AddComponent<NonDrawingGraphic>();
        // Starts hidden; its parent TrackArea stays shown.
        GameObject trackDragHighlight = Obj("TrackDragHighlight", trackArea.transform, false);

        GameObject trashArea = Obj("TrashArea", tc).At(900, 200);
        trashArea.AddComponent<TrashArea>();
        trashArea.AddComponent<NonDrawingGraphic>();

        // The main buy button has its own background Image plus a child image and price text; its
        // object goes to TutorialManager and its Btn_BuyItem to ShopManager.
        GameObject mainBuyObj = Obj("MainBuyButton", tc).At(540, 200);
        Image mainBuyBg = mainBuyObj.AddComponent<Image>();
        Btn_BuyItem mainBuyButton = mainBuyObj.AddComponent<Btn_BuyItem>();
        Image mainBuyImage = Comp<Image>("MainBuyImage", mainBuyObj.transform);
        Text mainBuyPrice = Label("MainBuyPriceText", mainBuyObj.transform);
        mainBuyButton.Set("priceText", mainBuyPrice)
            .Set("mainBuyButtonImage", mainBuyImage)
            .Set("buttonImage", mainBuyBg)
            .Set("tutorialTag", TutorialTag.MainBuyButton);

        // Button names these objects Btn_ShopOpen and Btn_MapOpen after their classes; both start
        // hidden and go to UnlockManager and TutorialManager.
        GameObject shopBtn = Button<Btn_ShopOpen>(tc, active: false).gameObject.At(180, 200);
        GameObject mapBtn = Button<Btn_MapOpen>(tc, active: false).gameObject.At(900, 1300);

        // The whole double-speed group starts hidden and goes to UnlockManager; inside it the buy
        // button and empty slot start shown, the timer hidden, and all three go to PowerUps.
        GameObject doubleSpeedObj = Obj("DoubleSpeed", tc, false).At(180, 1300);
        GameObject speedButtonBuy = Button<Btn_DoubleSpeed>(doubleSpeedObj.transform).gameObject;
        GameObject speedTimeRemaining = Obj("SpeedTimeRemaining", doubleSpeedObj.transform, false);
        Text speedTimerText = Label("TimerText", speedTimeRemaining.transform);
        GameObject speedEmptySlot = Obj("SpeedEmptySlot", doubleSpeedObj.transform);

        // The Component overload of At places a label in the same expression that creates it.
        Text revenuePerSecondText = Label("RevenuePerSecondText", tc).At(540, 1700);
        Text capacityText = Label("CapacityText", tc).At(540, 1320);

        // XPBarFill is sized 400 by 40; its RectTransform goes to XPManager as fillWidth and the
        // bar's own as xpBar.
        GameObject xpBar = Obj("XPBar", tc).At(540, 1800);
        GameObject xpBarFill = Obj("XPBarFill", xpBar.transform);
        ((RectTransform)xpBarFill.transform).sizeDelta = new Vector2(400, 40);
        Text levelText = Label("LevelText", xpBar.transform);

        // MoreIncomeFX starts hidden with a fixed text and goes to PowerUps; the three FX objects
        // below start hidden and, once switched on, turn off again after 1.5.
        GameObject moreIncomeFX = Obj("MoreIncomeFX", tc, false).At(540, 1650);
        Label("MoreIncomeText", moreIncomeFX.transform, "5X INCOME");
        GameObject speedActivateFX = FX("SpeedActivateFX", tc);
        GameObject incomeActivateFX = FX("IncomeActivateFX", tc);
        GameObject trackUpgradeFX = FX("TrackUpgradeFX", tc);

        // The toaster starts hidden and goes only to ShopVideos.
        GameObject freeRunnerToaster = Obj("FreeRunnerToaster", tc, false).At(180, 300);
        Label("FreeRunnerToasterText", freeRunnerToaster.transform, "FREE RUNNER IN THE SHOP");

        // The pointer starts hidden with FingerRect and ArrowRect both active under it;
        // GameConsole.Pointer reads the fingerRect field's own active flag to tell a drag from an
        // arrow, so this field name matters to the console as well as to TutorialManager.
        GameObject fingerObj = Obj("TutorialPointer", tc, false);
        GameObject fingerRect = Obj("FingerRect", fingerObj.transform);
        GameObject arrowRect = Obj("ArrowRect", fingerObj.transform);
        TutorialPointer finger = fingerObj.AddComponent<TutorialPointer>()
            .Set("fingerRect", (RectTransform)fingerRect.transform)
            .Set("arrowRect", (RectTransform)arrowRect.transform);

        #endregion

        #region Menu bar: menu and gem shop buttons, money and gems

        // MenuBar is one root handed to ScreenManager, holding the menu button, the gem shop
        // button, the money and gem texts and their award effects.
        GameObject menuBar = Obj("MenuBar");
        GameObject menuButton = Button<Btn_MenuButton>(menuBar.transform).gameObject.At(80, 1880);
        // The "!" floater starts hidden and becomes SideMenu's menuFloater.
        Text menuFloater = Label("MenuFloater", menuButton.transform, "!", false);
        Button<Btn_IAPShopOpen>(menuBar.transform).gameObject.At(1000, 1880);
        Text bankText = Label("BankText", menuBar.transform).At(300, 1880);
        Text gemText = Label("GemText", menuBar.transform).At(780, 1880);
        GameObject coinAwardFX = FX("CoinAwardFX", menuBar.transform);
        GameObject gemAwardFX = FX("GemAwardFX", menuBar.transform);

        #endregion

        #region Side menu: the overlay closes it, the panel shows while it is open

        // The overlay is a hidden child of the SideMenu manager object and the panel sits under
        // the overlay, so hiding the overlay takes the panel off screen too; the overlay also
        // holds a Btn_MenuCloseOutOfArea child.
        GameObject darkOverlay = Obj("DarkOverlay", sideMenu.transform, false);
        Button<Btn_MenuCloseOutOfArea>(darkOverlay.transform);
        GameObject sideMenuPanel = Obj("SideMenuPanel", darkOverlay.transform);
        var menuOpen = Clip("menuOpen", 0.3f);
        var menuClose = Clip("menuClose", 0.3f);
        // The open and close clips sit on the panel's Animation and also go to SideMenu as
        // separate fields.
        var menuAnim = AnimationWith(sideMenuPanel, menuOpen, menuClose);
        GameObject giftShow = Button<Btn_DailyGiftShow>(sideMenuPanel.transform).gameObject;
        GameObject giftReady = Obj("GiftReady", giftShow.transform, false);
        Text giftTimerText = Label("GiftTimerText", sideMenuPanel.transform);
        // audioType 0 goes to the music toggle and 1 to the sound toggle; under each, the ON label
        // starts shown and the OFF label hidden, and all four labels go to AudioManager.
        GameObject musicToggle = Button<Btn_ToggleAudio>(sideMenuPanel.transform).Set("audioType", 0).gameObject;
        GameObject musicOn = Label("MusicOnIcon", musicToggle.transform, "MUSIC ON").gameObject;
        GameObject musicOff = Label("MusicOffIcon", musicToggle.transform, "MUSIC OFF", false).gameObject;
        GameObject sfxToggle = Button<Btn_ToggleAudio>(sideMenuPanel.transform).Set("audioType", 1).gameObject;
        GameObject sfxOn = Label("SFXOnIcon", sfxToggle.transform, "SOUND ON").gameObject;
        GameObject sfxOff = Label("SFXOffIcon", sfxToggle.transform, "SOUND OFF", false).gameObject;
        Button<Btn_OpenSubscriptionPopup>(sideMenuPanel.transform);

        // The gift-ready marker lives under the daily gift button while the timer text sits on the
        // panel itself.
        sideMenu.Set("menuAnim", menuAnim)
            .Set("menuOpen", menuOpen)
            .Set("menuClose", menuClose)
            .Set("darkOverlay", darkOverlay)
            .Set("giftTimerText", giftTimerText)
            .Set("giftReadyObject", giftReady)
            .Set("menuFloater", menuFloater.gameObject);

        #endregion

        #region Shop (runner, track upgrade and boost tabs)

        // The shop is a hidden child of the ShopManager object.
        GameObject shop = Obj("Shop", shopManager.transform, false);
        Text shopMoneyText = Label("ShopMoneyText", shop.transform);
        Button<Btn_ShopClose>(shop.transform);
        var tabObjects = new List<(GameObject active, GameObject inactive)>();
        GameObject[] floaters = new GameObject[3];
        string[] tabNames = { "Runners", "Upgrades", "Boosts" };
        string[] tabLabels = { "RUNNERS", "TRACK UPGRADES", "BOOSTS" };
        // Tab i is cast to ShopCategory, so the order Runners, Upgrades, Boosts has to follow that
        // enum's values 0, 1, 2; each tab gets an active and an inactive child for ShopTabs.
        for (int i = 0; i < 3; i++)
        {
            Btn_ShopTab tab = Button<Btn_ShopTab>(shop.transform).Set("shopCategory", (ShopCategory)i);
            Label(tabNames[i] + "TabText", tab.transform, tabLabels[i]);
            tabObjects.Add((Obj(tabNames[i] + "TabActive", tab.transform), Obj(tabNames[i] + "TabInactive", tab.transform)));
            // Only the upgrade and boost tabs get a NEW floater; floaters[0] stays null and is
            // never passed on.
            if (i > 0)
                floaters[i] = Label(tabNames[i] + "NewFloater", tab.transform, "NEW").gameObject;
        }
        // Runner content starts shown and the other two contents hidden.
        GameObject runnerContent = Obj("RunnerContent", shop.transform);
        GameObject trackUpgradeContent = Obj("TrackUpgradeContent", shop.transform, false);
        GameObject boostContent = Obj("BoostContent", shop.transform, false);

        shopTabs.Set("runnerContent", runnerContent)
            .Set("trackContent", trackUpgradeContent)
            .Set("boostContent", boostContent)
            .Set("runnerButtonActive", tabObjects[0].active)
            .Set("trackButtonActive", tabObjects[1].active)
            .Set("boostButtonActive", tabObjects[2].active)
            .Set("runnerButtonInactive", tabObjects[0].inactive)
            .Set("trackButtonInactive", tabObjects[1].inactive)
            .Set("boostButtonInactive", tabObjects[2].inactive);

        #endregion

        #region Gem shop

        // All four buy buttons are named Btn_BuyGems, so GameConsole tells them apart by N; button
        // i gets IAPType i, and its labels are numbered Gems00 to Gems03 to line up with the
        // IAPProducts fields filled in the wiring section.
        GameObject gemShop = Obj("GemShop", iapShop.transform, false);
        var gemPriceTexts = new Text[4];
        var gemValueTexts = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            Btn_BuyGems buy = Button<Btn_BuyGems>(gemShop.transform).Set("iapType", (IAPType)i);
            gemValueTexts[i] = Label("Gems0" + i + "ValueText", buy.transform);
            gemPriceTexts[i] = Label("Gems0" + i + "PriceText", buy.transform);
        }
        Button<Btn_IAPShopClose>(gemShop.transform);
        iapShop.Set("iapShopObject", gemShop);

        #endregion

        #region Popups (children of their managers)

        // Ad popup
        GameObject adPanel = Obj("AdPopupPanel", adPopup.transform, false);
        // Each offer is a hidden label under the hidden panel; the free-runner offer also holds
        // the image that AdPopup gets as characterImage.
        GameObject doubleSpeedOffer = Label("DoubleSpeedOffer", adPanel.transform, "WATCH A VIDEO: 2X SPEED FOR 5 MINUTES", false).gameObject;
        GameObject freeRunnerOffer = Label("FreeRunnerOffer", adPanel.transform, "WATCH A VIDEO: A FREE RUNNER", false).gameObject;
        Image freeRunnerImage = Comp<Image>("FreeRunnerImage", freeRunnerOffer.transform);
        GameObject moreIncomeOffer = Label("MoreIncomeOffer", adPanel.transform, "WATCH A VIDEO: 5X INCOME FOR 2 MINUTES", false).gameObject;
        GameObject gemsOffer = Label("GemsOffer", adPanel.transform, "WATCH A VIDEO: 25 GEMS", false).gameObject;
        GameObject adLoading = Label("AdLoadingIcon", adPanel.transform, "LOADING VIDEO...", false).gameObject;
        Button<Btn_WatchVideo>(adPanel.transform);
        Button<Btn_CloseAdPopup>(adPanel.transform);
        // These names are spelled exactly as AdPopup's fields are, doubleSpeedHeiracy and the
        // Heirachy ones included; Set throws MissingFieldException for any other spelling.
        adPopup.Set("adPopup", adPanel)
            .Set("doubleSpeedHeiracy", doubleSpeedOffer)
            .Set("freeRunnerHeirachy", freeRunnerOffer)
            .Set("moreIncomeHeirachy", moreIncomeOffer)
            .Set("gemsHeirachy", gemsOffer)
            .Set("loadingIcon", adLoading)
            .Set("characterImage", freeRunnerImage)
            .Set("adTimeout", 5f);

        // Offline earnings
        GameObject offlinePopup = Obj("OfflineEarningsPopup", offlineEarnings.transform, false);
        // The title is not wired to any field; only the popup, the earnings text and the double
        // button's label go to OfflineEarningsManager.
        Label("OfflineEarningsTitle", offlinePopup.transform, "WHILE YOU WERE AWAY");
        Text offlineText = Label("OfflineEarningsText", offlinePopup.transform);
        Btn_CloseAndDoubleOfflineEarnings doubleBtn = Button<Btn_CloseAndDoubleOfflineEarnings>(offlinePopup.transform);
        Text doubleBtnText = Label("DoubleEarningsButtonText", doubleBtn.transform, "DOUBLE WITH A VIDEO");
        Button<Btn_CloseOfflineEarningsPopup>(offlinePopup.transform);
        offlineEarnings.Set("offlineEarningsObject", offlinePopup)
            .Set("doubleEarningsBtnText", doubleBtnText)
            .Set("earningsText", offlineText);

        // Subscription
        GameObject subPopup = Obj("SubscriptionPopup", subscription.transform, false);
        Label("SubscriptionText", subPopup.transform, "PREMIUM: RUNNERS 1.5X FASTER, +25% OFFLINE EARNINGS, 150 GEMS DAILY GIFT");
        Button<Btn_BuySubscription>(subPopup.transform);
        Button<Btn_CloseSubscriptionPopup>(subPopup.transform);
        // The confirmation popup is a separate hidden child of the Subscription object, a sibling
        // of the offer popup rather than inside it.
        GameObject subConfirm = Obj("SubscriptionConfirmationPopup", subscription.transform, false);
        Label("SubscriptionConfirmationText", subConfirm.transform, "SUBSCRIPTION ACTIVE");
        Button<Btn_CloseSubsciptionConfirmationPopup>(subConfirm.transform);
        // The subscription id comes from GameData, alongside the two popups.
        subscription.Set("subscriptionGoogleId", GameData.SubscriptionId)
            .Set("popup", subPopup)
            .Set("confirmationPopup", subConfirm);

        // Daily gift
        GameObject giftPopup = Obj("DailyGiftPopup", dailyGift.transform, false);
        Label("DailyGiftText", giftPopup.transform, "DAILY GIFT: 50 GEMS");
        // The subscriber award is a hidden child of the gift popup, wired through the field
        // spelled subcriptionAward.
        GameObject subscriptionAward = Obj("SubscriptionAward", giftPopup.transform, false);
        Label("SubscriptionAwardText", subscriptionAward.transform, "SUBSCRIBER GIFT: 150 GEMS");
        Button<Btn_DailyGiftCollect>(giftPopup.transform);
        dailyGift.Set("giftPopup", giftPopup).Set("subcriptionAward", subscriptionAward);

        // New animal and level up
        GameObject newAnimalPopup = Obj("NewAnimalPopup", uiManager.transform, false);
        // Three images and the name text follow the title; all go to UIManager.
        Label("NewAnimalTitle", newAnimalPopup.transform, "NEW ANIMAL!");
        Image newLeft = Comp<Image>("NewAnimalLeftImage", newAnimalPopup.transform);
        Image newRight = Comp<Image>("NewAnimalRightImage", newAnimalPopup.transform);
        Image newCenter = Comp<Image>("NewAnimalCenterImage", newAnimalPopup.transform);
        Text newAnimalName = Label("NewAnimalNameText", newAnimalPopup.transform);
        // Both popups' close buttons start hidden, even while their popup is shown.
        GameObject closeAnimal = Button<Btn_CloseNewAnimalPopup>(newAnimalPopup.transform, active: false).gameObject;
        GameObject levelUpPopup = Obj("LevelUpPopup", uiManager.transform, false);
        Label("LevelUpTitle", levelUpPopup.transform, "LEVEL UP!");
        Text newLevelText = Label("NewLevelText", levelUpPopup.transform);
        Label("LevelUpGemsText", levelUpPopup.transform, "+100 GEMS");
        GameObject slotReward = Label("SlotRewardText", levelUpPopup.transform, "+1 SLOT").gameObject;
        GameObject closeLevelUp = Button<Btn_CloseLevelUpPopup>(levelUpPopup.transform, active: false).gameObject;
        // slotRewardTextOject is spelled as the UIManager field is, or Set throws.
        uiManager.Set("mainCanvas", trackCanvas)
            .Set("foregroundCanvas", foregroundCanvas)
            .Set("newAnimalPopup", newAnimalPopup)
            .Set("characterLeftImage", newLeft)
            .Set("characterRightImage", newRight)
            .Set("characterCenterImage", newCenter)
            .Set("characterName", newAnimalName)
            .Set("closeAnimalPopupObject", closeAnimal)
            .Set("closeLevelUpPopupObject", closeLevelUp)
            .Set("levelUpPopup", levelUpPopup)
            .Set("newLevelText", newLevelText)
            .Set("slotRewardTextOject", slotReward);

        // Info bar
        GameObject infoBar = Obj("InfoBar", infoBarManager.transform, false);
        // The bar's own Image goes in as bgImage; the curve runs from 1 at time 0 down to 0 at
        // time 1, with times of 2 before the out animation and 0.5 for it.
        Image infoBg = infoBar.AddComponent<Image>();
        Text infoText = Label("InfoText", infoBar.transform);
        infoBarManager.Set("infoBarObject", infoBar)
            .Set("infoText", infoText)
            .Set("bgImage", infoBg)
            .Set("timeBeforeAnimOut", 2f)
            .Set("timeAnimDuration", 0.5f)
            .Set("curve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)));

        #endregion

        #region Map screen

        // On the track canvas: ScreenManager keeps that canvas's raycaster on for the map.
        GameObject mapScreen = Obj("MapScreen", tc, false);
        // The map holds a race button, a gym button and a Btn_GotoLocation set to Track.
        Button<Btn_GotoRace>(mapScreen.transform);
        Button<Btn_GotoGym>(mapScreen.transform);
        Button<Btn_GotoLocation>(mapScreen.transform).Set("location", Location.Track);
        // RaceFinger and GymFinger start hidden and go to TutorialManager; when shown,
        // GameConsole.Pointer lists them by their "Finger" ending.
        GameObject raceFinger = Obj("RaceFinger", mapScreen.transform, false);
        GameObject gymFinger = Obj("GymFinger", mapScreen.transform, false);

        #endregion

        #region Race screen

        // RaceScreen is a hidden root that becomes ScreenManager's raceObj, the field GameConsole
        // reads to report RACE.
        GameObject raceScreen = Obj("RaceScreen", null, false);
        Transform rs = raceScreen.transform;
        GameObject raceItemsRoot = Obj("RaceItemsRoot", rs);

        GameObject lookingForPlayers = Obj("LookingForPlayers", rs, false);
        Label("LookingForPlayersText", lookingForPlayers.transform, "LOOKING FOR PLAYERS...");

        // Four cards, RaceCard0..RaceCard3, whose parts are prefixed Team0..Team3; RaceCardManager
        // gets them in that order.
        GameObject raceCardMenu = Obj("RaceCardMenu", rs, false);
        GameObject raceCardsRoot = Obj("RaceCards", raceCardMenu.transform);
        var raceCards = new List<RaceCardItem>();
        for (int i = 0; i < 4; i++)
            raceCards.Add(RaceCard("RaceCard" + i, "Team" + i, raceCardsRoot.transform));
        raceCardManager.Set("raceCardMenu", raceCardMenu)
            .Set("raceCardItemRoot", raceCardsRoot.transform)
            .Set("raceCards", raceCards);

        // The start button, countdown, tap-to-jump text, arrow and end effect all start hidden and
        // go to RaceManager.
        GameObject startRaceButton = Button<Btn_StartRace>(rs, active: false).gameObject;
        Text countdownText = Label("CountdownText", rs, "", false);
        GameObject tapToJump = Label("TapToJumpText", rs, "TAP TO JUMP", false).gameObject;
        GameObject jumpArrow = Obj("JumpArrow", rs, false);
        GameObject raceEndFX = Obj("RaceEndFX", rs, false);

        // Eight groups of four hurdles, one hurdle per lane in each group.
        GameObject hurdlesRoot = Obj("Hurdles", rs);
        var hurdleGroups = new List<HurdleGroup>();
        for (int g = 0; g < 8; g++)
        {
            // Leg j's hurdles stand one and two gaps ahead of its runner (groups 2j and 2j+1).
            float z = -45f * (g / 2) - 15f * (g % 2 + 1);
            // Worked z values: g = 0 gives -15, g = 1 gives -30, g = 2 gives -60 and g = 7 gives
            // -165, so legs are 45 apart with two steps of 15 inside each.
            GameObject groupObj = Obj("HurdleGroup" + g, hurdlesRoot.transform).At(0, 0, z);
            var hurdles = new List<Hurdle>();
            for (int lane = 0; lane < 4; lane++)
            {
                // Lane hurdles sit 2 apart on x, at 0, 2, 4 and 6.
                GameObject hurdleObj = Obj("Hurdle" + lane, groupObj.transform).At(2 * lane, 0, 0);
                // Each hurdle gets its own knock clip, which is also set as its Animation's
                // default clip.
                var knock = Clip("knock", 0.5f);
                var hurdleAnim = AnimationWith(hurdleObj, knock);
                hurdleAnim.clip = knock;
                GameObject flash = Obj("Flash", hurdleObj.transform, false);
                // The flash starts hidden and turns itself off 0.5 after being switched on.
                flash.AddComponent<TurnOffAfterTime>().Set("timeToLive", 0.5f);
                GameObject hurdleModel = Obj("HurdleModel", hurdleObj.transform);
                hurdles.Add(hurdleObj.AddComponent<Hurdle>()
                    .Set("flash", flash)
                    .Set("anim", hurdleAnim)
                    .Set("hurdleTrans", hurdleModel.transform));
            }
            hurdleGroups.Add(groupObj.AddComponent<HurdleGroup>().Set("hurdles", hurdles));
        }

        // The announcer starts hidden and turns itself off 1 after each showing; both its object
        // and its Text go to RaceManager.
        Text announcer = Label("AnnouncerText", rs, "", false);
        announcer.gameObject.AddComponent<TurnOffAfterTime>().Set("timeToLive", 1f);

        // Lane results are hidden TextMesh objects LaneResult0..LaneResult3; GameConsole's Look
        // reads TextMesh text as well as Text, so they appear in the report once shown.
        var laneResults = new List<TextMesh>();
        for (int lane = 0; lane < 4; lane++)
            laneResults.Add(Comp<TextMesh>("LaneResult" + lane, rs, false));

        // The trophy count at start is shown with the race screen, while the results group and its
        // trophy change and increment effect start hidden.
        Text trophiesAtStart = Label("TrophiesAtStartText", rs);
        GameObject results = Obj("Results", rs, false);
        Text positionResult = Label("PositionResultText", results.transform);
        GameObject trophyChange = Obj("TrophyChange", results.transform, false);
        Text trophyChangeText = Label("TrophyChangeText", trophyChange.transform);
        Text trophiesAtEnd = Label("TrophiesAtEndText", results.transform);
        GameObject trophyIncrement = Obj("TrophyIncrementFX", results.transform, false);

        // The end buttons reuse the map's Btn_GotoLocation and Btn_GotoRace names, so whenever
        // both sets are reachable GameConsole lists them with counts and N picks one.
        GameObject endButtons = Obj("EndButtons", rs, false);
        Button<Btn_GotoLocation>(endButtons.transform).Set("location", Location.Track);
        Button<Btn_GotoRace>(endButtons.transform);

        // CamTransform is a new child of the RaceCamera object; offset and lerp amount go in with
        // it.
        raceCamera.Set("camTransform", Obj("CamTransform", raceCamera.transform).transform)
            .Set("cameraOffset", new Vector3(10, -10, -15))
            .Set("lerpAmount", 0.1f);

        #endregion

        #region Gym screen

        // GymScreen is a hidden root that becomes ScreenManager's gymObj, the field GameConsole
        // reads to report GYM.
        GameObject gymScreen = Obj("GymScreen", null, false);
        Transform gs = gymScreen.transform;
        Button<Btn_ExitGym>(gs);
        Text gymName = Label("GymNameText", gs);
        Text gymRank = Label("GymRankText", gs);
        Text gymSpeed = Label("GymSpeedText", gs);
        Text gymTime = Label("GymTimeText", gs);
        Text gymCost = Label("GymCostText", gs);
        Image gymFill = Comp<Image>("GymFillImage", gs);
        GameObject gymItem = Obj("GymItem", gs);
        // Both direction buttons use Btn_TrainNextAnimal; the previous one gets its own object
        // name Btn_TrainPrevAnimal and isNext false, so the two can be told apart by name.
        GameObject prevAnimal = Button<Btn_TrainNextAnimal>(gs, "Btn_TrainPrevAnimal").Set("isNext", false).gameObject;
        GameObject nextAnimal = Button<Btn_TrainNextAnimal>(gs).Set("isNext", true).gameObject;
        GameObject startTraining = Button<Btn_TrainingStart>(gs).gameObject;
        // Stop training and MAX RANK start hidden, while start training shows.
        GameObject stopTraining = Button<Btn_TrainingStop>(gs, active: false).gameObject;
        GameObject maxLevelText = Label("MaxLevelText", gs, "MAX RANK", false).gameObject;
        // The gym card reuses RaceCard with prefix Gym, giving names like GymRunner1Image.
        RaceCardItem gymRaceCard = RaceCard("GymRaceCard", "Gym", gs);
        GameObject startTrainingFinger = Obj("StartTrainingFinger", gs, false);

        gymManager.Set("btnStartTraining", startTraining)
            .Set("btnStopTraining", stopTraining)
            .Set("nameText", gymName)
            .Set("levelText", gymRank)
            .Set("timeText", gymTime)
            .Set("costText", gymCost)
            .Set("speedText", gymSpeed)
            .Set("fillImage", gymFill)
            .Set("gymItem", gymItem.transform)
            .Set("prevAnimalBtn", prevAnimal)
            .Set("nextAnimalBtn", nextAnimal)
            .Set("maxLevelTextObj", maxLevelText)
            .Set("raceCardItem", gymRaceCard);

        #endregion

        #region Prefabs (under one inactive root)

        // Prefabs is an inactive root, so every template under it stays out of play and out of
        // GameConsole's lists, whose walk stops at inactive objects; managers receive these
        // templates through their prefab fields.
        GameObject prefabs = Obj("Prefabs", null, false);
        Transform pr = prefabs.transform;

        // The animal model, shared by every character.
        GameObject animal = Obj("Animal", pr);
        // Run loops and is the Animation's default clip; jump plays once.
        var runClip = Clip("Run", 1f, true);
        var jumpClip = Clip("Jump", 0.3f);
        var animalAnim = AnimationWith(animal, runClip, jumpClip);
        animalAnim.clip = runClip;
        GameObject dust = Obj("DustParticles", animal.transform);
        dust.AddComponent<ParticleSystem>();
        animal.AddComponent<Animal3D>()
            .Set("anim", animalAnim)
            .Set("runClip", runClip)
            .Set("jumpClip", jumpClip)
            .Set("dustParticles", dust);

        // Merge item (an animal on the board)
        GameObject mergeItem = Obj("MergeItem", pr);
        var mergeClip = Clip("merge", 0.4f);
        var unboxClip = Clip("unbox", 0.4f);
        var mergeAnim = AnimationWith(mergeItem, mergeClip, unboxClip);
        // The images and locked object are created inside the Set chain as children of the merge
        // item; only the locked object starts hidden.
        mergeItem.AddComponent<MergeItem>()
            .Set("characterImage", Comp<Image>("CharacterImage", mergeItem.transform))
            .Set("lockedObject", Obj("LockedObject", mergeItem.transform, false))
            .Set("anim", mergeAnim)
            .Set("merge", mergeClip)
            .Set("unbox", unboxClip)
            .Set("leftMergeSprite", Comp<Image>("LeftMergeImage", mergeItem.transform))
            .Set("rightMergeSprite", Comp<Image>("RightMergeImage", mergeItem.transform));

        // Box
        GameObject box = Obj("Box", pr);
        // The drop clip is the default, with the open clip registered beside it.
        var boxDrop = Clip("boxDrop", 0.5f);
        var boxOpen = Clip("boxOpen", 0.5f);
        var boxAnim = AnimationWith(box, boxDrop, boxOpen);
        boxAnim.clip = boxDrop;
        box.AddComponent<Box>()
            .Set("anim", boxAnim)
            .Set("boxDropClip", boxDrop)
            .Set("boxOpenClip", boxOpen);

        // Track item: its Animation on its own object, where the lap clip's event calls RewardMoney.
        GameObject trackItem = Obj("TrackItem", pr);
        // Added directly rather than through AnimationWith, so it starts with no clips; the
        // looping lap clip of length 10 goes in through the clip field instead.
        var trackItemAnim = trackItem.AddComponent<Animation>();
        GameObject trackModel = Obj("Model", trackItem.transform);
        GameObject fxTrail = Obj("FXTrail", trackItem.transform, false);
        trackItem.AddComponent<TrackItem>()
            .Set("parentTransform", trackModel.transform)
            .Set("anim", trackItemAnim)
            .Set("clip", Clip("lap", 10f, true))
            .Set("fxTrailObject", fxTrail);

        // Revenue floater
        GameObject floater = Obj("RevenueFloater", pr);
        // The floater's Text sits on the floater object itself, and DestroyAfterTime gets 1.5.
        floater.AddComponent<RevenueFloater>().Set("revText", floater.AddComponent<Text>());
        floater.AddComponent<DestroyAfterTime>().Set("timeToDeath", 1.5f);

        // XP trail
        GameObject xpTrail = Obj("XPTrail", pr);
        // The trail's ParticleSystem is on its own object; its speed is 3000 and DestroyAfterTime
        // gets 2.
        xpTrail.AddComponent<XPTrail>()
            .Set("speed", 3000f)
            .Set("particles", xpTrail.AddComponent<ParticleSystem>());
        xpTrail.AddComponent<DestroyAfterTime>().Set("timeToDeath", 2f);

        // Race item
        GameObject raceItem = Obj("RaceItem", pr);
        GameObject raceModel = Obj("Model", raceItem.transform);
        // All four curves are straight two-key lines: acceleration 0 to 1, stumble 0.3 to 1, boost
        // 1 to 1.3 and deceleration 1 to 0, with a deceleration time of 1.
        raceItem.AddComponent<RaceItem>()
            .Set("parentTransform", raceModel.transform)
            .Set("accelerationCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)))
            .Set("stumbleCurve", new AnimationCurve(new Keyframe(0, 0.3f), new Keyframe(1, 1)))
            .Set("boostCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1.3f)))
            .Set("decelerationCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)))
            .Set("decelerationTime", 1f);

        // Shop item (one runner entry)
        GameObject shopItem = Obj("ShopItem", pr);
        Text shopItemName = Label("ShopItemNameText", shopItem.transform);
        GameObject unlockedCharacter = Obj("UnlockedCharacter", shopItem.transform);
        Image unlockedCharacterImage = Comp<Image>("UnlockedCharacterImage", unlockedCharacter.transform);
        GameObject lockedCharacter = Obj("LockedCharacter", shopItem.transform, false);
        Image lockedCharacterImage = Comp<Image>("LockedCharacterImage", lockedCharacter.transform);
        GameObject itemBuyObj = Obj("Btn_BuyItem", shopItem.transform);
        Image itemBuyImage = itemBuyObj.AddComponent<Image>();
        Btn_BuyItem itemBuy = itemBuyObj.AddComponent<Btn_BuyItem>()
            .Set("priceText", Label("ShopItemPriceText", itemBuyObj.transform))
            .Set("buttonImage", itemBuyImage);
        GameObject lockedButton = Obj("LockedButton", shopItem.transform, false);
        Image lockedButtonImage = Comp<Image>("LockedButtonImage", lockedButton.transform);
        Text unlockLevelText = Label("UnlockLevelText", lockedButton.transform);
        // The free-runner button starts hidden, holding a FREE label.
        GameObject watchAd = Button<Btn_WatchVideoForFreeRunner>(shopItem.transform, active: false).gameObject;
        Label("FreeRunnerText", watchAd.transform, "FREE");
        // lockedCharcterObject is spelled as the ShopItem field is.
        shopItem.AddComponent<ShopItem>()
            .Set("nameText", shopItemName)
            .Set("unlockedCharacterObject", unlockedCharacter)
            .Set("lockedCharcterObject", lockedCharacter)
            .Set("buyButtonObject", itemBuyObj)
            .Set("lockedButtonObject", lockedButton)
            .Set("unlockedCharacterImage", unlockedCharacterImage)
            .Set("lockedCharacterImage", lockedCharacterImage)
            .Set("lockedButtonImage", lockedButtonImage)
            .Set("lockedButtonLevelText", unlockLevelText)
            .Set("watchAdButton", watchAd)
            .Set("buyBtn", itemBuy);

        // Track upgrade item
        GameObject upgradeItem = Obj("TrackUpgradeItem", pr);
        Text upgradeCapacity = Label("UpgradeCapacityText", upgradeItem.transform);
        Text upgradeRevenue = Label("UpgradeRevenueText", upgradeItem.transform);
        GameObject unlockedIconGroup = Obj("UnlockedIconGroup", upgradeItem.transform);
        Image upgradeImage = Comp<Image>("UpgradeImage", unlockedIconGroup.transform);
        GameObject lockedIconGroup = Obj("LockedIconGroup", upgradeItem.transform, false);
        // Locked groups start hidden and unlocked ones shown; the DONE text and trophy requirement
        // group below also start hidden.
        GameObject lockedButtonGroup = Obj("LockedButtonGroup", upgradeItem.transform, false);
        Text levelReqText = Label("UpgradeLockedText", lockedButtonGroup.transform);
        GameObject unlockedButtonGroup = Obj("UnlockedButtonGroup", upgradeItem.transform);
        GameObject upgradeBuyObj = Obj("Btn_BuyTrackUpgrade", unlockedButtonGroup.transform);
        Image upgradeBuyImage = upgradeBuyObj.AddComponent<Image>();
        Btn_BuyTrackUpgrade upgradeBuy = upgradeBuyObj.AddComponent<Btn_BuyTrackUpgrade>()
            .Set("priceText", Label("UpgradePriceText", upgradeBuyObj.transform))
            .Set("buttonImage", upgradeBuyImage);
        GameObject doneText = Label("UpgradeDoneText", upgradeItem.transform, "DONE", false).gameObject;
        GameObject trophyReqs = Obj("TrophyReqsGroup", upgradeItem.transform, false);
        Text trophyCount = Label("UpgradeTrophiesText", trophyReqs.transform);
        upgradeItem.AddComponent<TrackUpgradeItem>()
            .Set("capacityText", upgradeCapacity)
            .Set("revenueText", upgradeRevenue)
            .Set("unlockedImage", upgradeImage)
            .Set("levelReqText", levelReqText)
            .Set("lockedButtonGroup", lockedButtonGroup)
            .Set("lockedIconGroup", lockedIconGroup)
            .Set("unlockedButtonGroup", unlockedButtonGroup)
            .Set("unlockedIconGroup", unlockedIconGroup)
            .Set("doneText", doneText)
            .Set("buyButton", upgradeBuy)
            .Set("trophyCountText", trophyCount)
            .Set("trophyReqsGroup", trophyReqs);

        // Boost item
        GameObject boostItem = Obj("BoostItem", pr);
        GameObject boostBuyObj = Obj("Btn_BuyBoost", boostItem.transform);
        Image boostBuyImage = boostBuyObj.AddComponent<Image>();
        Btn_BuyBoost boostBuy = boostBuyObj.AddComponent<Btn_BuyBoost>()
            .Set("priceText", Label("BoostPriceText", boostBuyObj.transform))
            .Set("buttonImage", boostBuyImage);
        // The boost's name, description, icon and revenue parts are created inside the Set chain
        // as children of the boost item.
        boostItem.AddComponent<BoostItem>()
            .Set("nameText", Label("BoostNameText", boostItem.transform))
            .Set("descriptionText", Label("BoostDescriptionText", boostItem.transform))
            .Set("iconImage", Comp<Image>("BoostIcon", boostItem.transform))
            .Set("revenueText", Label("BoostRevenueText", boostItem.transform))
            .Set("buyButton", boostBuy);

        #endregion

        #region Wiring the managers

        // Every character gets the same Animal template as its trackPrefab.
        List<Character> characters = GameData.Characters(animal);
        characterList.Set("characterList", characters);
        // Each GameData call builds new instances, so these lists belong to this scene alone.
        boostList.Set("boostList", GameData.Boosts());
        trackUpgradeList.Set("upgradeList", GameData.TrackUpgrades());

        gameConfig.Set("loadingScreenObject", loadingScreen);
        // Stored before Build returns, so the hook Load runs right afterwards gets this object.
        builtConfig = gameConfig;

        // nextReward goes in as a string: Inspector.Set stores it unchanged in a string field and
        // passes it through Enum.Parse for an enum field, where an unknown name throws.
        snailManager.Set("dancingSnail", snail)
            .Set("snailStartPosition", new Vector3(900, 1550, 0))
            .Set("nextReward", "Gems");

        // startMoney is GameData's string, stored as given.
        playerCurrency.Set("startMoney", GameData.StartMoney)
            .Set("bankText", bankText)
            .Set("shopMoneyText", shopMoneyText)
            .Set("gemText", gemText)
            .Set("gemAwardFX", gemAwardFX)
            .Set("coinAwardFX", coinAwardFX)
            .Set("revenuePerSecondText", revenuePerSecondText);

        powerUps.Set("speedButtonBuy", speedButtonBuy)
            .Set("speedTimeRemaining", speedTimeRemaining)
            .Set("timerText", speedTimerText)
            .Set("emptySlotObj", speedEmptySlot)
            .Set("speedActivateObject", speedActivateFX)
            .Set("incomeActivateObject", incomeActivateFX)
            .Set("moreIncomeFXObject", moreIncomeFX);

        // Runner content becomes ShopManager's contentTransform; the other two contents go to
        // their tab managers below.
        shopManager.Set("contentTransform", runnerContent.transform)
            .Set("shopItemPrefab", shopItem)
            .Set("mainBuyButton", mainBuyButton)
            .Set("shopTransform", shop)
            .Set("upgradesNewFloater", floaters[1])
            .Set("boostsNewFloater", floaters[2])
            .Set("tabs", shopTabs)
            .Set("trackUpgrades", shopTrackUpgrades)
            .Set("boosts", shopBoosts);
        shopTrackUpgrades.Set("contentTransform", trackUpgradeContent.transform)
            .Set("upgradeItemPrefab", upgradeItem);
        shopBoosts.Set("contentTransform", boostContent.transform)
            .Set("boostItemPrefab", boostItem);

        shopVideos.Set("shopToasterObject", freeRunnerToaster);

        slotDecisions.Set("trackDragAreaSpriteObject", trackDragHighlight);
        slotManager.Set("slotList", slots);

        // The names are indexed by n - 4, so n = 4 sets fourSlotPositions and n = 14 sets
        // fourteenSlotPositions at index 10.
        string[] slotFields =
        {
            "fourSlotPositions", "fiveSlotPositions", "sixSlotPositions", "sevenSlotPositions",
            "eightSlotPositions", "nineSlotPositions", "tenSlotPositions", "elevenSlotPositions",
            "twelveSlotPositions", "thirteenSlotPositions", "fourteenSlotPositions"
        };
        for (int n = 4; n <= 14; n++)
            slotPositioner.Set(slotFields[n - 4], GameData.SlotPositions(n));

        spawner.Set("spawnCharacterPrefab", mergeItem)
            .Set("boxPrefab", box)
            .Set("maxToNextSpawn", 5f);

        tutorialManager.Set("finger", finger)
            .Set("mainBuyButton", mainBuyObj.transform)
            .Set("shopButton", shopBtn.transform)
            .Set("mapBtn", mapBtn.transform)
            .Set("track", trackArea.transform)
            .Set("slot0", slots[0].transform)
            .Set("slot1", slots[1].transform)
            .Set("raceFinger", raceFinger)
            .Set("gymFinger", gymFinger)
            .Set("startTrainingFinger", startTrainingFinger);

        // The trophy lists are copied, so the scene's lists and GameData's static lists stay
        // separate.
        unlockManager.Set("doubleSpeedObj", doubleSpeedObj)
            .Set("shopBtnObj", shopBtn)
            .Set("mapBtnObj", mapBtn)
            .Set("trophiesNeededToUnlockSlots", new List<int>(GameData.TrophiesNeededToUnlockSlots))
            .Set("trophiesNeededToUnlockTrackUpgrades", new List<int>(GameData.TrophiesNeededToUnlockTrackUpgrades));

        xpManager.Set("levelNumber", levelText)
            .Set("fillWidth", (RectTransform)xpBarFill.transform)
            .Set("xPTrailPrefab", xpTrail)
            .Set("xpData", GameData.XP())
            .Set("xpBar", (RectTransform)xpBar.transform);

        adjustManager.Set("adjust", adjust);

        // Both mixer parameters start at 0 dB, above the -80 floor GameConsole treats as muted, so
        // on a new scene the music state comes down to the source alone.
        var mixer = new AudioMixer { name = "MasterMixer" };
        mixer.SetFloat("MusicVolume", 0f);
        mixer.SetFloat("SFXVolume", 0f);
        // musicVolumeString must name the parameter set on the mixer, because
        // GameConsole.MusicMixerMuted reads masterMixer and this field by reflection and asks the
        // mixer for that name.
        audioManager.Set("masterMixer", mixer)
            .Set("musicVolumeString", "MusicVolume")
            .Set("sfxVolumeString", "SFXVolume")
            .Set("musicIconOn", musicOn)
            .Set("musicIconOff", musicOff)
            .Set("sfxIconOn", sfxOn)
            .Set("sfxIconOff", sfxOff);
        // The source's object is named MusicSource because GameConsole's Look finds it by that
        // exact name.
        music.Set("musicSource", Comp<AudioSource>("MusicSource", music.transform));
        sfx.Set("loadingScreen", loadingScreen);

        for (int i = 0; i < 4; i++)
        {
            // The field names are built from i, giving _valueGems00 to _valueGems03 and the
            // matching id, price text and value text fields.
            iapProducts.Set("_valueGems0" + i, GameData.GemPackValues[i])
                .Set("_idGems0" + i, GameData.GemPackIds[i])
                .Set("priceTextGems0" + i, gemPriceTexts[i])
                .Set("valueTextGems0" + i, gemValueTexts[i]);
        }

        // raceObj, gymObj and mapScreen are also read by name through GameConsole.LocationName, so
        // Look depends on these three being set.
        screenManager.Set("track3dCamera", track3dCamera)
            .Set("trackCanvas", trackCanvasObj)
            .Set("trackItemsRoot", trackItemsRoot)
            .Set("mapScreen", mapScreen)
            .Set("raceObj", raceScreen)
            .Set("gymObj", gymScreen)
            .Set("menuBar", menuBar)
            .Set("trackCanvasRaycaster", trackRaycaster);

        // RaceManager gets the race template, the hurdle groups and every race-screen part built
        // above, with a delay of 1 before results and an early jump distance of 3.
        raceManager.Set("raceItemPrefab", raceItem)
            .Set("raceItemsRoot", raceItemsRoot)
            .Set("jumpZoneDistanceEarly", 3f)
            .Set("startRaceButton", startRaceButton)
            .Set("countdownText", countdownText)
            .Set("tapToJumpTextObj", tapToJump)
            .Set("arrowObj", jumpArrow)
            .Set("raceEndFX", raceEndFX)
            .Set("hurdleGroups", hurdleGroups)
            .Set("announcerTextObj", announcer.gameObject)
            .Set("announcerText", announcer)
            .Set("laneResults", laneResults)
            .Set("trophyCountAtBeginning", trophiesAtStart)
            .Set("resultObj", results)
            .Set("positionResultText", positionResult)
            .Set("trophyChangeObject", trophyChange)
            .Set("trophyChangeText", trophyChangeText)
            .Set("trophyCountAtEnd", trophiesAtEnd)
            .Set("endButtonsGroup", endButtons)
            .Set("trophyIncrementObj", trophyIncrement)
            .Set("delayBeforeResultsScreen", 1f)
            .Set("lookingForPlayersScreen", lookingForPlayers);

        trackCapacity.Set("capacityText", capacityText);
        // The same TrackItemsRoot that ScreenManager received, plus the track and floater
        // templates.
        trackManager.Set("trackItemRoot", trackItemsRoot)
            .Set("trackItemPrefab", trackItem)
            .Set("revenueFloaterPrefab", floater)
            .Set("revenueFloaterPosition", new Vector3(540, 1600, 0));
        trackUpgrades.Set("trackUpgradeFX", trackUpgradeFX);

        #endregion
    }

    #region Building blocks

    /// <summary>
    /// The object name is the type's simple Name, without its namespace.
    /// </summary>
    private static T Manager<T>() where T : Component => Comp<T>(typeof(T).Name);

    private static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false to SetParent keeps local position, rotation and scale rather than world
        // values, so At's positions are relative to the parent.
        if (parent != null)
            go.transform.SetParent(parent, false);
        // The active flag is set after parenting; a null parent leaves the object as a root.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every component gets its own new object, never an existing one.
    /// </summary>
    private static T Comp<T>(string name, Transform parent = null, bool active = true) where T : Component
        => Obj(name, parent, active).AddComponent<T>();

    /// <summary>A button object named after its button class (or the name given).</summary>
    private static T Button<T>(Transform parent, string name = null, bool active = true) where T : Component
        => Comp<T>(name ?? typeof(T).Name, parent, active);

    /// <summary>
    /// Text defaults to empty, and GameConsole's Look skips empty texts until something is written
    /// into them.
    /// </summary>
    private static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text label = Comp<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>An effect that shows for a moment when the game switches it on.</summary>
    private static GameObject FX(string name, Transform parent)
    {
        // Starts hidden and carries a 1.5 lifetime once switched on.
        GameObject fx = Obj(name, parent, false);
        fx.AddComponent<TurnOffAfterTime>().Set("timeToLive", 1.5f);
        return fx;
    }

    /// <summary>
    /// A looping clip uses WrapMode.Loop, any other WrapMode.Once.
    /// </summary>
    private static AnimationClip Clip(string name, float length, bool loop = false)
        => new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };

    private static Animation AnimationWith(GameObject go, params AnimationClip[] clips)
    {
        // Clips are keyed by their own names; no default clip is set here, which is why some
        // callers assign anim.clip afterwards.
        var anim = go.AddComponent<Animation>();
        foreach (AnimationClip c in clips)
            anim.AddClip(c, c.name);
        return anim;
    }

    /// <summary>A team card: four runner images and four rank texts.</summary>
    private static RaceCardItem RaceCard(string name, string prefix, Transform parent)
    {
        GameObject card = Obj(name, parent);
        RaceCardItem item = card.AddComponent<RaceCardItem>();
        // j runs 1..4 to fill runner1Image..runner4Image and runner1Level..runner4Level, with
        // objects named like Team2Runner3Image and Team2Runner3RankText.
        for (int j = 1; j <= 4; j++)
        {
            item.Set("runner" + j + "Image", Comp<Image>(prefix + "Runner" + j + "Image", card.transform));
            item.Set("runner" + j + "Level", Label(prefix + "Runner" + j + "RankText", card.transform));
        }
        return item;
    }

    /// <summary>
    /// Each At overload sets the local position and returns its argument, so it chains after Obj,
    /// Button or Label.
    /// </summary>
    private static GameObject At(this GameObject go, float x, float y, float z = 0f)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static GameObject At(this GameObject go, Vector3 position)
    {
        go.transform.localPosition = position;
        return go;
    }

    private static T At<T>(this T c, float x, float y) where T : Component
    {
        c.transform.localPosition = new Vector3(x, y, 0f);
        return c;
    }

    #endregion
}

/// <summary>Sets serialized fields (private too) as Unity's inspector would.</summary>
public static class Inspector
{
    /// <summary>
    /// DeclaredOnly makes each lookup see one type's own fields, which is what lets the loop in Set
    /// reach private fields declared on a base class.
    /// </summary>
    private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Sets the named field, looking through the base types; throws if there is no such
    /// field, so a typo shows at once. An int or a name converts to an enum field (private nested
    /// enums too).</summary>
    public static T Set<T>(this T target, string field, object value) where T : class
    {
        // A null target throws with the field name in the message, so wiring onto an object that
        // was never built points at the failing Set.
        if (target == null)
            throw new ArgumentNullException(nameof(target), "Set(\"" + field + "\") on nothing");
        FieldInfo info = null;
        // Starting at the runtime type and climbing, the first type declaring the name wins, so a
        // derived field hides a base field of the same name.
        for (Type t = target.GetType(); t != null && info == null; t = t.BaseType)
            info = t.GetField(field, AnyInstance);
        if (info == null)
            throw new MissingFieldException(target.GetType().Name, field);
        // The label, type name plus field, is used only in conversion error messages.
        info.SetValue(target, ConvertTo(value, info.FieldType, target.GetType().Name + "." + field));
        return target;
    }

    private static object ConvertTo(object value, Type type, string label)
    {
        // A null or an already fitting value is stored as given; the only conversion is to enums,
        // so an int for a float field throws below, which is why floats are written 2f or 0.5f.
        if (value == null || type.IsInstanceOfType(value))
            return value;
        // A string goes through Enum.Parse, which is case-sensitive and throws on an unknown name;
        // any other value goes through Enum.ToObject, so 2 becomes the member whose value is 2.
        if (type.IsEnum)
            return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
        // The message names the component type and field, e.g. "Hurdle.flash is a GameObject, not
        // a String".
        throw new ArgumentException(label + " is a " + type.Name + ", not a " + value.GetType().Name);
    }
}
