/*
 * One row in the shop's track upgrade list. Setup stores the upgrade, fills the texts and buy
 * button, and then sets the row's look. LockStateCheck can be called again later to refresh the
 * row as the track level changes. The look depends on how this upgrade's level compares with the
 * next level TrackUpgrades will unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackUpgradeItem : MonoBehaviour
{
    [SerializeField] private Text capacityText = null;
    [SerializeField] private Text revenueText = null;
    [SerializeField] private Image unlockedImage = null;
    [SerializeField] private Text levelReqText = null;

    [SerializeField] private GameObject lockedButtonGroup = null;
    [SerializeField] private GameObject lockedIconGroup = null;
    [SerializeField] private GameObject unlockedButtonGroup = null;
    [SerializeField] private GameObject unlockedIconGroup = null;
    [SerializeField] private GameObject doneText = null;

    [SerializeField] private Btn_BuyTrackUpgrade buyButton = null;

    [SerializeField] private Text trophyCountText = null;

    [SerializeField] private GameObject trophyReqsGroup = null;


    public TrackUpgrade TrackUpgrade { get; private set; }

    public void Setup(TrackUpgrade upgrade)
    {
        this.TrackUpgrade = upgrade;      

        // The trophy requirement comes from UnlockManager, keyed by the upgrade's level, rather
        // than from the asset.
        trophyCountText.text = Core_Merge.UnlockManager.TrophiesForTrackUpgrades(upgrade.Level).ToString();
        capacityText.text = this.TrackUpgrade.CapacityString;
        revenueText.text = this.TrackUpgrade.RevenueString;
        unlockedImage.sprite = this.TrackUpgrade.IconSprite;
        levelReqText.text = "LOCKED ";

        buyButton.Setup(upgrade);

        LockStateCheck();
    }

    public void LockStateCheck()
    {
        // Levels below the next one are already bought and show the done text, icon and stats with
        // no buttons. For example, with UpgradeLevel 2, NextUpgradeToUnlock returns 3: levels up
        // to 2 show done, level 3 can be bought, and 4 and above are locked.
        if (this.TrackUpgrade.Level < Core_Track.TrackUpgrades.NextUpgradeToUnlock())
        {
            unlockedButtonGroup.SetActive(false);
            lockedButtonGroup.SetActive(false);
            doneText.SetActive(true);
            unlockedIconGroup.SetActive(true);
            lockedIconGroup.SetActive(false);
            capacityText.gameObject.SetActive(true);
            revenueText.gameObject.SetActive(true);
            trophyReqsGroup.SetActive(false);

            // Each bought row turns off both the boost and the track upgrade "new" floaters in the
            // shop.
            Core_Merge.ShopManager.TurnBoostsNewFloaterOff();
            Core_Merge.ShopManager.TurnTrackUpgradeNewFloaterOff();
        }
        else if (this.TrackUpgrade.Level == Core_Track.TrackUpgrades.NextUpgradeToUnlock())
        {
            // Only the next level shows the buy buttons together with its trophy requirement.
            unlockedButtonGroup.SetActive(true);
            lockedButtonGroup.SetActive(false);
            doneText.SetActive(false);
            unlockedIconGroup.SetActive(true);
            lockedIconGroup.SetActive(false);
            capacityText.gameObject.SetActive(true);
            revenueText.gameObject.SetActive(true);
            trophyReqsGroup.SetActive(true);
        }
        else
        {
            // Later levels hide their stats and show only the locked icon and button.
            unlockedButtonGroup.SetActive(false);
            lockedButtonGroup.SetActive(true);
            doneText.SetActive(false);
            unlockedIconGroup.SetActive(false);
            lockedIconGroup.SetActive(true);
            capacityText.gameObject.SetActive(false);
            revenueText.gameObject.SetActive(false);
            trophyReqsGroup.SetActive(false);
        }
    }

    public void UpdatePrice()
    {
        buyButton.UpdatePriceText();
    }
}
