/*
 * Builds one character's shop entry and decides which parts of it are visible. Setup stores the
 * character, its level and the level needed to buy it, fills in texts and sprites, wires up the
 * buy and ad buttons, and then runs LockStateCheck. The shop manager later reruns LockStateCheck,
 * refreshes the price, or swaps the buy button for a watch-ad button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    [SerializeField] private Text nameText = null;
    [SerializeField] private GameObject unlockedCharacterObject = null;
    [SerializeField] private GameObject lockedCharcterObject = null;
    [SerializeField] private GameObject buyButtonObject = null;
    [SerializeField] private GameObject lockedButtonObject = null;
    [SerializeField] private Image unlockedCharacterImage = null;
    [SerializeField] private Image lockedCharacterImage = null;
    [SerializeField] private Image lockedButtonImage = null;
    [SerializeField] private Text lockedButtonLevelText = null;
    [SerializeField] private GameObject watchAdButton = null;
    [SerializeField] private Btn_BuyItem buyBtn = null;

    public Character Character { get; private set; }
    public int UnlockLevel { get; private set; }
    public int CharacterLevel { get; private set; }
    
    public void Setup(Character character)
    {
        Character = character;
        nameText.text = Character.Name;
        unlockedCharacterImage.sprite = Character.MergeSprite;
        lockedCharacterImage.sprite = Character.MergeSprite;
        
        // UnlockLevel is zero-based but is shown as UnlockLevel + 1, so an UnlockLevel of 4 shows
        // the level-4 sprite with the text "5". When UnlockLevel is not below the character count,
        // no such character exists, so the icon is hidden and "TBA" is shown instead.
        UnlockLevel = Core_Merge.UnlockManager.LevelNeededToUnlock(character.Level);
        if (UnlockLevel < Core_Data.CharacterList.NumberOfCharacters())
        {
            lockedButtonImage.sprite = Core_Data.CharacterList.CharacterOfLevel(UnlockLevel).MergeSprite;
            lockedButtonLevelText.text = (UnlockLevel + 1).ToString();
        }
        else
        {
            lockedButtonImage.gameObject.SetActive(false);
            lockedButtonLevelText.text = "TBA";
        }

        // This must be set before the LockStateCheck call below, which compares it with the
        // highest level created.
        CharacterLevel = character.Level;
        buyBtn.Setup(Character);
        watchAdButton.GetComponent<Btn_WatchVideoForFreeRunner>().Setup(this);
        LockStateCheck();
    }

    public void LockStateCheck()
    {
        // When UABuild is set, every entry shows as unlocked and buyable whatever the player's
        // progress.
        if (Core_Merge.GameConfig.UABuild)
        {
            unlockedCharacterObject.SetActive(true);
            lockedCharcterObject.SetActive(false);
            buyButtonObject.SetActive(true);
            lockedButtonObject.SetActive(false);
            nameText.gameObject.SetActive(true);
            return;
        }

        // There are two separate thresholds. The character art appears once its own level has been
        // created, but the buy button and name appear only once UnlockLevel is reached, so an
        // entry can show its art while still locked for purchase.
        if (Core_Merge.UnlockManager.HighestLevelCreated >= CharacterLevel)
        {
            unlockedCharacterObject.SetActive(true);
            lockedCharcterObject.SetActive(false);
        }
        else
        {
            unlockedCharacterObject.SetActive(false);
            lockedCharcterObject.SetActive(true);
        }

        if (Core_Merge.UnlockManager.HighestLevelCreated >= UnlockLevel)
        {
            buyButtonObject.SetActive(true);
            lockedButtonObject.SetActive(false);
            nameText.gameObject.SetActive(true);
        }
        else
        {
            buyButtonObject.SetActive(false);
            lockedButtonObject.SetActive(true);
            nameText.gameObject.SetActive(false);
        }
    }

    public void TryToSetPenultimateToAd()
    {
        // The ad is offered when the highest created level is exactly UnlockLevel + 2; for
        // example, UnlockLevel 3 with highest 5. Entries with UnlockLevel 0 also qualify at
        // highest 5 or 6. This method only turns the ad on.
        if (Core_Merge.UnlockManager.HighestLevelCreated == UnlockLevel + 2
        || (UnlockLevel == 0 && Core_Merge.UnlockManager.HighestLevelCreated == 5)
        || (UnlockLevel == 0 && Core_Merge.UnlockManager.HighestLevelCreated == 6))
        {
            ToggleAdUnlockable(true);
        }
    }

    public void UpdatePrice()
    {
        buyBtn.UpdatePriceText();
    }

    public void ToggleAdUnlockable(bool adIsAvailable)
    {
        if (adIsAvailable)
        {
            watchAdButton.SetActive(adIsAvailable);
            buyButtonObject.SetActive(false);
        }
        else
        {
            // Turning the ad off hands control back to LockStateCheck, so the buy button returns
            // only if the entry is unlocked.
            watchAdButton.SetActive(adIsAvailable);
            LockStateCheck();
        }
    }
}
