/*
 * Acts as a static registry for the merge scene's manager components. Awake looks up one instance
 * of each type among the loaded objects and stores it in a static field, so other scripts reach
 * them as Core_Merge fields instead of holding their own references. A field stays null until this
 * Awake has run, and stays null if no active object of that type exists.
 */
using UnityEngine;

public class Core_Merge : MonoBehaviour {

    /// <summary>
    /// Each field holds the first active instance found, so a second object of the same type is not
    /// reachable through here.
    /// </summary>
    public static CharacterManager CharacterManager;
    public static DailyGift DailyGift;
    public static DancingSnailManager DancingSnailManager;
    public static GameConfig GameConfig;
    public static InfoBarManager InfoBarManager;
    public static Notifications Notifications;
    public static OfflineEarningsManager OfflineEarningsManager;
    public static PlayerCurrency PlayerCurrency;
    public static PowerUps PowerUps;
    public static SaveLoad SaveLoad;
    public static ShopManager ShopManager;
    public static ShopValues ShopValues;
    public static ShopVideos ShopVideos;
    public static SideMenu SideMenu;
    public static SlotDecisions SlotDecisions;
    public static SlotManager SlotManager;
    public static SlotPositioner SlotPositioner;
    public static Spawner Spawner;
    public static TutorialManager TutorialManager;
    public static UIManager UIManager;
    public static UnlockManager UnlockManager;
    public static XPManager XPManager;

    /// <summary>
    /// Unity runs Awake on different objects in no fixed order unless script execution order is
    /// set, so another component's Awake may still see these fields as null; reading them from
    /// Start onward avoids that. Each lookup searches all loaded objects, and doing it once here
    /// makes later access a plain field read.
    /// </summary>
    private void Awake() {
        CharacterManager = (CharacterManager)FindObjectOfType(typeof(CharacterManager));
        DailyGift = (DailyGift)FindObjectOfType(typeof(DailyGift));
        DancingSnailManager = (DancingSnailManager)FindObjectOfType(typeof(DancingSnailManager));
        GameConfig = (GameConfig)FindObjectOfType(typeof(GameConfig));
        InfoBarManager = (InfoBarManager)FindObjectOfType(typeof(InfoBarManager));
        Notifications = (Notifications)FindObjectOfType(typeof(Notifications));
        OfflineEarningsManager = (OfflineEarningsManager)FindObjectOfType(typeof(OfflineEarningsManager));
        PlayerCurrency = (PlayerCurrency)FindObjectOfType(typeof(PlayerCurrency));
        PowerUps = (PowerUps)FindObjectOfType(typeof(PowerUps));
        SaveLoad = (SaveLoad)FindObjectOfType(typeof(SaveLoad));
        ShopManager = (ShopManager)FindObjectOfType(typeof(ShopManager));
        ShopValues = (ShopValues)FindObjectOfType(typeof(ShopValues));
        ShopVideos = (ShopVideos)FindObjectOfType(typeof(ShopVideos));
        SideMenu = (SideMenu)FindObjectOfType(typeof(SideMenu));
        SlotDecisions = (SlotDecisions)FindObjectOfType(typeof(SlotDecisions));
        SlotManager = (SlotManager)FindObjectOfType(typeof(SlotManager));
        SlotPositioner = (SlotPositioner)FindObjectOfType(typeof(SlotPositioner));
        Spawner = (Spawner)FindObjectOfType(typeof(Spawner));
        TutorialManager = (TutorialManager)FindObjectOfType(typeof(TutorialManager));
        UIManager = (UIManager)FindObjectOfType(typeof(UIManager));
        UnlockManager = (UnlockManager)FindObjectOfType(typeof(UnlockManager));
        XPManager = (XPManager)FindObjectOfType(typeof(XPManager));
    }
}
