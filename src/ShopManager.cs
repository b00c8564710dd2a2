/*
 * Builds and drives the character shop tab. Start creates one ShopItem per character level from a
 * prefab under the content transform and keys each by its character. Later calls loop over that
 * dictionary to refresh prices, lock states and the free-runner ad, and pass track-upgrade and
 * boost work to their own managers. Open and Close also show and hide the ad banner.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    [SerializeField] private Transform contentTransform = null;
    [SerializeField] private GameObject shopItemPrefab = null;
    [SerializeField] private Btn_BuyItem mainBuyButton = null;
    [SerializeField] private GameObject shopTransform = null;
    [SerializeField] private GameObject upgradesNewFloater = null;
    [SerializeField] private GameObject boostsNewFloater = null;
    [SerializeField] private ShopTabs tabs = null;
    [SerializeField] private ShopManager_TrackUpgrades trackUpgrades = null;
    [SerializeField] private ShopManager_Boosts boosts = null;
    private Dictionary<Character, ShopItem> shopItemDict = new Dictionary<Character, ShopItem>();
    
    public void Start()
    {
        // Items are created from level 0 upward, so their order in the content follows character
        // level.
        for (int i = 0; i < Core_Data.CharacterList.NumberOfCharacters(); i++)
        {
            Character character = Core_Data.CharacterList.CharacterOfLevel(i);
            ShopItem item = Instantiate(shopItemPrefab).GetComponent<ShopItem>();
            // Scale and position are reset after parenting so the prefab's own transform values
            // don't carry into the layout.
            item.transform.SetParent(contentTransform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.Setup(character);
            // Add throws if two levels return the same Character, so the list must give distinct
            // characters.
            shopItemDict.Add(character, item);
        }
        mainBuyButton.Setup(Core_Data.CharacterList.CharacterOfLevel(0));
    }

    public void UpdatePrices()
    {
        foreach(KeyValuePair<Character, ShopItem> pair in shopItemDict)
        {
            pair.Value.UpdatePrice();
        }
        mainBuyButton.UpdatePriceText();
        trackUpgrades.UpdatePrices();
    }

    public void UpdateLockStates()
    {
        foreach (KeyValuePair<Character, ShopItem> pair in shopItemDict)
        {
            pair.Value.LockStateCheck();
        }

        // The main button sells the level seven below the highest created; for example, highest 10
        // gives level 3. At highest 7 or below it stays on level 0.
        if (Core_Merge.UnlockManager.HighestLevelCreated > 7)
        {
            mainBuyButton.Setup(Core_Data.CharacterList.CharacterOfLevel(Core_Merge.UnlockManager.HighestLevelCreated - 7));
        }
        else
        {
            mainBuyButton.Setup(Core_Data.CharacterList.CharacterOfLevel(0));
        }
    }

    public void Open()
    {
        Core_Ads.AdManager.ShowBanner();
        shopTransform.SetActive(true);
        UpdateBoostPricesAndRevenues();
    }

    public void Close()
    {
        Core_Ads.AdManager.HideBanner();
        shopTransform.SetActive(false);
    }

    public void MakePenultimateIntoAnAd()
    {
        foreach (KeyValuePair<Character, ShopItem> pair in shopItemDict)
        {
            pair.Value.TryToSetPenultimateToAd();
        }
    }

    public void ChangeFreeRunnerAdvert()
    {
        // Clearing first leaves the ad only on entries that match the current highest level once
        // MakePenultimateIntoAnAd has run.
        RemoveAllItemAds();
        MakePenultimateIntoAnAd();
    }

    public void RemoveAllItemAds()
    {
        foreach (KeyValuePair<Character, ShopItem> pair in shopItemDict)
        {
            pair.Value.ToggleAdUnlockable(false);
        }
    }

    public void ShowTab(ShopCategory category)
    {
        // Opening the upgrade or boost tab hides that tab's "new" floater; any other category just
        // switches tabs.
        if (category == ShopCategory.TrackUpgrade)
        {
            TurnTrackUpgradeNewFloaterOff();
        }
        else if (category == ShopCategory.Boost)
        {
            TurnBoostsNewFloaterOff();
        }
        tabs.ShowTab(category);
    }

    public void UpdateTrackUpgradeLockStates()
    {
        trackUpgrades.UpdateLockStates();
    }

    public void UpdateBoostPricesAndRevenues()
    {
        boosts.UpdatePricesAndRevenue();
    }

    public void TurnTrackUpgradeNewFloaterOff()
    {
        upgradesNewFloater.SetActive(false);
    }

    public void TurnBoostsNewFloaterOff()
    {
        boostsNewFloater.SetActive(false);
    }
}
