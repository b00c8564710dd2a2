/*
 * Tracks lasting unlocks: the highest character level created, feature buttons, slots earned with
 * trophies and track upgrade thresholds. SlotsUnlocked works out the slot count from player level,
 * trophy slots and the map button, and several unlock paths re-run the slot layout. Unlock methods
 * set flags, show objects and mostly save at once. LoadData restores everything from save data
 * without saving again.
 */
using System.Collections;
using UnityEngine;

public class UnlockManager : MonoBehaviour
{
    [SerializeField] GameObject doubleSpeedObj;
    [SerializeField] GameObject shopBtnObj;
    [SerializeField] GameObject mapBtnObj;
    [SerializeField] GameObject shopUnlockText;
    [SerializeField] GameObject mapUnlockText;
    /// <summary>
    /// Indexed by TrophySlotsUnlocked: entry i is the trophy record needed for the next slot once i
    /// trophy slots are open.
    /// </summary>
    [SerializeField] System.Collections.Generic.List<int> trophiesNeededToUnlockSlots;
    /// <summary>
    /// Indexed by track upgrade level and read for levels 0–7.
    /// </summary>
    [SerializeField] System.Collections.Generic.List<int> trophiesNeededToUnlockTrackUpgrades;

    const int firstUnlockLevel = 5;
    
    public bool HasSnail { get; private set; } = false;
    public bool HasDoubleSpeed { get; private set; } = false;
    public bool HasShopBtn { get; private set; } = false;
    public bool HasOfflineEarnings { get; private set; } = false;
    public int HighestLevelCreated { get; private set; } = 0;
    /// <summary>
    /// -1 means trophy slots are not available yet. UnlockTrophySlots sets it to 0, and each trophy
    /// threshold reached adds one.
    /// </summary>
    public int TrophySlotsUnlocked { get; private set; } = -1;
    public bool HasMapBtn { get; private set; } = false;
    public int HighestTrophyCount { get; private set; } = 0;

    public int SlotsUnlocked 
    { 
        get 
        {
            // Example: player level 2, 3 trophy slots and the map button give 4 + 2 + 3 + 1 = 10.
            // Levels stop adding after 3, and the total is capped at 14 to match the largest
            // layout.
            int count = 4 + Mathf.Min(Core_Merge.XPManager.CurrentLevel, 3);
            if (TrophySlotsUnlocked >= 0)
            {
                count = count + TrophySlotsUnlocked;
            }
            if (HasMapBtn)
            {
                count = count + 1;
            }
            if (count > 14)
                count = 14;
            return count;
        } 
    }

    void Awake()
    {
        TrophySlotsUnlocked = -1;
    }


    void Start()
    {
        doubleSpeedObj.SetActive(false);
        shopBtnObj.SetActive(false);
        mapBtnObj.SetActive(false);

        shopUnlockText.SetActive(false);
        mapUnlockText.SetActive(false);

        // Lays out the slots instantly for the starting count.
        Core_Merge.SlotPositioner.ApplySlotStates(false);
    }

    public bool IsNewUnlock(Character c)
    {
        // Only a level higher than any before counts as new; the record is saved, and shop locks
        // and videos are refreshed.
        if (c.Level > HighestLevelCreated)
        {
            HighestLevelCreated = c.Level;

            Core_Analytics.AnalyticsManager.UnlockedRunner();

            Core_Merge.ShopManager.UpdateLockStates();
            Core_Merge.ShopVideos.TryToReassignVideo();

            Core_Merge.SaveLoad.SaveUnlocks();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Level 0 needs 0. Level n needs 5 + n - 1, so level 1 needs 5 and level 3 needs 7.
    /// </summary>
    public int LevelNeededToUnlock(int level)
    {
        if (level == 0)
            return 0;
        else
            return firstUnlockLevel + level - 1;
    }

    public void UnlockSpeedButtonAndOffline()
    {
        HasDoubleSpeed = true;
        HasOfflineEarnings = true;
        Core_Merge.SaveLoad.SaveUnlocks();

        doubleSpeedObj.SetActive(true);
        shopUnlockText.SetActive(true);
        mapUnlockText.SetActive(true);
    }

    public void UnlockShopButton()
    {
        HasShopBtn = true;
        shopBtnObj.SetActive(true);

        Core_Merge.SaveLoad.SaveUnlocks();

        // Allows the first video to play without a wait time
        Core_Merge.ShopVideos.SetTimeToNextFreeRunner(0);
    }

    public void UnlockMapButton()
    {
        HasMapBtn = true;
        mapBtnObj.SetActive(true);

        Core_Merge.SaveLoad.SaveUnlocks();
    }

    public void UnlockTrophySlots()
    {
        TrophySlotsUnlocked = 0;
        Core_Merge.SaveLoad.SaveUnlocks();
        // Zero trophy slots add nothing to the count, but the extra slot from the map button,
        // which unlocked without a re-layout, is laid out here.
        Core_Merge.SlotPositioner.ApplySlotStates(false);
    }

    void UnlockNextTrophySlot()
    {
        TrophySlotsUnlocked = TrophySlotsUnlocked + 1;
        // The new slot is revealed later, once the player is back on the track screen.
        StartCoroutine(ShowOnReturnToMap());
    }

    IEnumerator ShowOnReturnToMap()
    {
        while (Core_Map.ScreenManager.activeLocation != Location.Track)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);


        // At 7 trophy slots only the trophy states are refreshed and no slide is run.
        if (TrophySlotsUnlocked == 7)
        {
            Core_Merge.SlotManager.SetTrophyStates();
        }
        else
        {
            Core_Merge.SlotPositioner.ApplySlotStates(true);
        }
    }

    public void UnlockSnail()
    {
        HasSnail = true;
        Core_Merge.DancingSnailManager.ResetSnail();
    }

    public void CheckLevelUp()
    {
        if (Core_Merge.XPManager.CurrentLevel <= 3)
        {
            Core_Merge.UIManager.ApplySlotsOnPopupClose();
        }
    }

    public void CheckTrophyUnlocks()
    {
        // Only a new trophy record can unlock anything, so losing and regaining trophies does not
        // repeat unlocks.
        if (Core_Race.TrophyManager.Trophies > HighestTrophyCount)
        {
            HighestTrophyCount = Core_Race.TrophyManager.Trophies;

            // Each call unlocks at most one slot and one track upgrade, even if the new record
            // passes several thresholds.
            if (HighestTrophyCount >= NextSlotTrophyCount())
            {
                UnlockNextTrophySlot();
            }

            if (HighestTrophyCount >= NextTrackUnlockTrophyCount())
            {
                Core_Track.TrackUpgrades.UnlockNextUpgrade();
            }

            Core_Merge.SaveLoad.SaveUnlocks();
        }
    }

   public int NextSlotTrophyCount()
   {
        if (TrophySlotsUnlocked < trophiesNeededToUnlockSlots.Count)
        {
            return trophiesNeededToUnlockSlots[TrophySlotsUnlocked];
        }
        else
        {
            // Once the list is used up, a huge value is returned so the >= check in
            // CheckTrophyUnlocks fails.
            return 999999999;
        }
   }

    public int NextTrackUnlockTrophyCount()
    {
        if (Core_Track.TrackUpgrades.UpgradeLevel < 8)
        {
            return trophiesNeededToUnlockTrackUpgrades[Core_Track.TrackUpgrades.UpgradeLevel];
        }
        else
        {
            return 999999999;
        }
    }

    public int TrophiesForTrackUpgrades(int level)
    {
        // One-based: level 1 reads entry 0.
        return trophiesNeededToUnlockTrackUpgrades[level - 1];
    }

    ///
    /// Save Data
    /// 

    public void LoadData(int highestLevel, bool doubleSpeed, bool shopBtn, bool hasOffline, bool hasSnail, int highestTrophyCount, int trophySlotsUnlocked, bool mapBtn)
    {
        HasDoubleSpeed = doubleSpeed;
        HasShopBtn = shopBtn;
        HighestLevelCreated = highestLevel;
        HasOfflineEarnings = hasOffline;
        HasSnail = hasSnail;
        HighestTrophyCount = highestTrophyCount;
        TrophySlotsUnlocked = trophySlotsUnlocked;
        HasMapBtn = mapBtn;
        doubleSpeedObj.SetActive(HasDoubleSpeed);
        shopBtnObj.SetActive(HasShopBtn);
        mapBtnObj.SetActive(HasMapBtn);

        // Both unlock texts follow the double-speed flag, as UnlockSpeedButtonAndOffline turns
        // them on together.
        shopUnlockText.SetActive(HasDoubleSpeed);
        mapUnlockText.SetActive(HasDoubleSpeed);

        Core_Merge.ShopManager.UpdateLockStates();

        if (HasSnail)
        {
            Core_Merge.DancingSnailManager.ResetSnail();
        }
    }
}
