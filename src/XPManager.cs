/*
 * Keeps the player's XP and level, levels up when XP reaches the XPData threshold, and animates a
 * fill bar. The bar uses its own levelForBar, which a live level-up leaves unchanged until the
 * level-up popup closes, so the bar first fills to full for the old level. A live level-up awards
 * gems and schedules the popup; a level-up replayed during loading updates the bar level at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class XPManager : MonoBehaviour
{
    [SerializeField] Text levelNumber;
    [SerializeField] RectTransform fillWidth;
    [SerializeField] GameObject xPTrailPrefab;
    [SerializeField] XPData xpData;
    [SerializeField] RectTransform xpBar;

    /// <summary>
    /// Full bar width, taken from the fill's width in the scene at Awake.
    /// </summary>
    float widthMultiplier;
    public int CurrentLevel { get; private set; }
    /// <summary>
    /// Total XP across all levels, not the XP within the current level.
    /// </summary>
    public int XP = 0;
    int levelForBar = 0; // use this number for the bar itself so that bars can animate after a popup despite a level change
    [SerializeField] float barGrowSpeed = 4;

    /// <summary>
    /// A tenth of the XP threshold for the current level.
    /// </summary>
    public int BitOfNextLevelXp { get { return xpData.XPToNextLevel(CurrentLevel) / 10; } }

    void Awake()
    {
        widthMultiplier = fillWidth.sizeDelta.x;

        XP = 0;
        levelForBar = CurrentLevel;

        UpdateBar();

        levelNumber.text = (levelForBar + 1).ToString();
    }

    public void AddXP(int amount, Transform newCharacterTransform)
    {
        XP += amount;

        XPTrail trail = Instantiate(xPTrailPrefab).GetComponent<XPTrail>();
        trail.Setup(newCharacterTransform, xpBar);

        // Checked once per gain, so a single gain raises at most one level here; LoadXP loops
        // instead.
        if (xpData.MaxLevel >= CurrentLevel && XP >= xpData.XPToNextLevel(CurrentLevel))
        {
            LevelUp(false);
        }
    }

    ///
    /// Fill Bar Graphics
    /// 

    public void UpdateLevelForBar()
    {
        levelForBar = CurrentLevel;
        levelNumber.text = (levelForBar + 1).ToString();
    }

    public void UpdateBar()
    {
        StartCoroutine(BarUpdateRoutine());
    }

    System.Collections.IEnumerator BarUpdateRoutine()
    {
        Vector2 startSize = fillWidth.sizeDelta;

        float t = 0;
        while (t < 1)
        {
            t = t + (Time.deltaTime * barGrowSpeed);

            // Past the last level the bar stays on the last level, full.
            int barLevel = Mathf.Min(levelForBar, xpData.MaxLevel);
            // Example: a level that starts at 100 XP with a threshold of 150, with 130 XP, gives
            // 30 / 50 = 0.6 of the width.
            int thisLevelXP = xpData.XPToNextLevel(barLevel) - xpData.XPAtStartOfLevel(barLevel);
            int xpInLevel = XP - xpData.XPAtStartOfLevel(barLevel);

            float percentage = xpInLevel / (float)thisLevelXP;
            if (percentage > 1)
                percentage = 1;

            // Each frame lerps from the starting width toward the current target, so XP added
            // during the animation still shows.
            fillWidth.sizeDelta = Vector2.Lerp(startSize, new Vector2((percentage * widthMultiplier), fillWidth.sizeDelta.y), t);
            yield return null;
        }
    }

    void LevelUp(bool isLoad)
    {
        CurrentLevel = CurrentLevel + 1;

        if (isLoad == false)
        {
            // Gem updates are paused until CloseLevelUpPopup turns them back on.
            Core_Merge.PlayerCurrency.AllowGemUpdate(false);
            Core_Merge.PlayerCurrency.AddGems(100);

            Core_Analytics.AnalyticsManager.ReachLevel();
            StartCoroutine(WaitForAnimalsToMerge());

            Core_Merge.ShopManager.UpdateTrackUpgradeLockStates();
        }
        else
        {
            levelForBar = CurrentLevel;
            levelNumber.text = (levelForBar + 1).ToString();
        }
    }

    System.Collections.IEnumerator WaitForAnimalsToMerge()
    {
        // Waits one second before showing the popup and checking whether a slot was earned.
        yield return new WaitForSeconds(1f);

        Core_Merge.UIManager.ShowLevelUpPopup();
        Core_Merge.UnlockManager.CheckLevelUp();
    }

    public void LoadXP(int xp)
    {
        XP = xp;

        // Replays each level the loaded XP has passed, with no popups or rewards.
        while (xpData.MaxLevel >= CurrentLevel && XP >= xpData.XPToNextLevel(CurrentLevel))
        {
            LevelUp(true);
        }

        UpdateBar();

        Core_Merge.ShopManager.UpdateTrackUpgradeLockStates();

        // Lays out the slots instantly for the restored level.
        Core_Merge.SlotPositioner.ApplySlotStates(false);
    }
}
