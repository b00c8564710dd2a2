/*
 * Holds the track's upgrade level, shows the scene object that matches it, and turns the level
 * into the revenue multiplier used by TrackManager. Load sets the level from save data. Unlocking
 * raises the level by one and saves, then waits until the track screen is open before it updates
 * capacity, revenue, the shop and analytics and plays the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;

public class TrackUpgrades : MonoBehaviour
{
    [SerializeField] private GameObject trackUpgradeFX = null;
    [SerializeField] private List<GameObject> trackUpgradeObjects = new List<GameObject>();

    public int UpgradeLevel { get; private set; }

    private void Awake()
    {
        // All upgrade objects start hidden until Load or an unlock picks the one to show.
        foreach(var obj in trackUpgradeObjects)
        {
            obj.SetActive(false);
        }
    }

    public void Load(int trackLevel)
    {
        UpgradeLevel = trackLevel;

        ShowCorrectUpgrade();

        Core_Track.TrackCapacity.UpdateCapacityText();
    }

    private void ShowCorrectUpgrade()
    {
        for (int i = 0; i < trackUpgradeObjects.Count; i++)
        {
            // Object i stands for level i+1, so level 0 shows none and level 3 shows element 2.
            if(i != (UpgradeLevel - 1))
            {
                trackUpgradeObjects[i].SetActive(false);
            }
            else
            {
                trackUpgradeObjects[i].SetActive(true);
            }
        }
    }

    public void UnlockNextUpgrade()
    {
        // The upgrade list is indexed from 0, so the asset for the next level sits at the current
        // level's index.
        TrackUpgrade nextUpgrade = Core_Data.TrackUpgradeList.UpgradeOfLevel(UpgradeLevel);

        UnlockUpgrade(nextUpgrade, false);
    }

    public void UnlockUpgrade(TrackUpgrade upgrade, bool boughtWithGems)
    {    
        // Gems are charged only for gem purchases, but the level rises either way.
        if(boughtWithGems)
        {
            Core_Merge.PlayerCurrency.SubtractGems(upgrade.Price);
        }

        UpgradeLevel++;
        Core_Merge.SaveLoad.SaveUnlocks();
        ShowCorrectUpgrade();

        StartCoroutine(WaitForReturnToTrack());
    }

    private IEnumerator WaitForReturnToTrack()
    {
        // Polls once per frame, so the follow-up steps run only once the track screen is active.
        while (Core_Map.ScreenManager.activeLocation != Location.Track)
        {
            yield return null;
        }

        Core_Track.TrackCapacity.UpdateCapacityText();
        Core_Merge.PlayerCurrency.UpgradeTrackRPSChange();
        Core_Merge.ShopManager.Close();
        Core_Merge.ShopManager.UpdateTrackUpgradeLockStates();
        Core_Analytics.AnalyticsManager.TrackUpgrade();
        trackUpgradeFX.SetActive(true);
    }

    public int NextUpgradeToUnlock()
    {
        return UpgradeLevel + 1;
    }

    public BigInteger RevenueMultiplier()
    {
        // Level 0 has no asset and uses 100, meaning 1x. Level L reads the asset at index L-1.
        if(UpgradeLevel == 0)
        {
            return new BigInteger(100);
        }
        return Core_Data.TrackUpgradeList.UpgradeOfLevel(UpgradeLevel - 1).RevenueMultiplier;
    }

    public BigInteger PreviousRevenueMultiplier()
    {
        // Returns the multiplier of the level below: 100 for levels 0 and 1, otherwise the asset
        // at index L-2.
        if (UpgradeLevel <= 1)
        {
            return new BigInteger(100);
        }

        return Core_Data.TrackUpgradeList.UpgradeOfLevel(UpgradeLevel - 2).RevenueMultiplier;
    }
}
