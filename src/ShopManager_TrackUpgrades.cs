/*
 * Creates one TrackUpgradeItem per track upgrade level from a prefab, keyed by upgrade.
 * ShopManager then asks it to pass lock-state and price refreshes on to every item.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager_TrackUpgrades : MonoBehaviour
{
    [SerializeField] private Transform contentTransform = null;
    [SerializeField] private GameObject upgradeItemPrefab = null;

    private Dictionary<TrackUpgrade, TrackUpgradeItem> upgradeItemDict = new Dictionary<TrackUpgrade, TrackUpgradeItem>();

    public void Start()
    {
        // Items are created from level 0 upward, so content order follows upgrade level. A
        // repeated upgrade in the list would make Add throw.
        for (int i = 0; i < Core_Data.TrackUpgradeList.NumberOfUpgrades(); i++)
        {
            TrackUpgrade upgrade = Core_Data.TrackUpgradeList.UpgradeOfLevel(i);
            TrackUpgradeItem item = Instantiate(upgradeItemPrefab).GetComponent<TrackUpgradeItem>();
            item.transform.SetParent(contentTransform);
            // Scale and position are reset after parenting so each item starts at the content
            // origin with unit scale.
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.Setup(upgrade);
            upgradeItemDict.Add(upgrade, item);
        }
    }

    public void UpdateLockStates()
    {
        foreach (KeyValuePair<TrackUpgrade, TrackUpgradeItem> pair in upgradeItemDict)
        {
            pair.Value.LockStateCheck();
        }
    }

    public void UpdatePrices()
    {
        foreach (KeyValuePair<TrackUpgrade, TrackUpgradeItem> pair in upgradeItemDict)
        {
            pair.Value.UpdatePrice();
        }
    }
}
