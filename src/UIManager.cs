/*
 * Shows and closes the new-character and level-up popups; each shows a banner ad and a close
 * control that appears only after a delay. Closing the level-up popup resumes gem updates and
 * refreshes the XP bar to the new level. If a level-up asked for it, closing also animates the
 * slot layout to include the new slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [SerializeField] Canvas mainCanvas;
    [SerializeField] Canvas foregroundCanvas;
    [SerializeField] GameObject newAnimalPopup;
    [SerializeField] UnityEngine.UI.Image characterLeftImage;
    [SerializeField] UnityEngine.UI.Image characterRightImage;
    [SerializeField] UnityEngine.UI.Image characterCenterImage;
    [SerializeField] Text characterName;
    [SerializeField] GameObject closeAnimalPopupObject;
    [SerializeField] GameObject closeLevelUpPopupObject;
    [SerializeField] GameObject levelUpPopup;
    [SerializeField] Text newLevelText;
    [SerializeField] GameObject slotRewardTextOject;

    /// <summary>
    /// Set by ApplySlotsOnPopupClose and used once when the level-up popup closes, so slot movement
    /// waits until the popup is gone.
    /// </summary>
    bool needToMoveSlots = false;
    public Canvas MainCanvas { get { return mainCanvas; } }
    public Canvas ForegroundCanvas { get { return foregroundCanvas; } }
    public bool LevelUpPopupActive { get { return levelUpPopup.activeSelf; } }

    public void ShowNewAnimalPopup(Character character)
    {
        // Both side images show the character one level below, and the centre shows the new one.
        characterLeftImage.sprite = Core_Data.CharacterList.CharacterOfLevel(character.Level - 1).MergeSprite;
        characterRightImage.sprite = characterLeftImage.sprite;
        characterCenterImage.sprite = character.MergeSprite;
        characterName.text = character.Name;
        newAnimalPopup.SetActive(true);
        // The close control stays hidden for two seconds, so the popup cannot be dismissed
        // straight away.
        closeAnimalPopupObject.SetActive(false);

        Core_Ads.AdManager.ShowBanner();

        StartCoroutine(WaitToDismissAnimalPopup());
    }

    System.Collections.IEnumerator WaitToDismissAnimalPopup()
    {
        yield return new WaitForSeconds(2);
        closeAnimalPopupObject.SetActive(true);
    }

    System.Collections.IEnumerator WaitToDismissLevelUpPopup()
    {
        // QuickLevelUp shortens the wait to a single frame.
        if (Core_Merge.GameConfig.QuickLevelUp)
            yield return null;
        else
            yield return new WaitForSeconds(2);

        closeLevelUpPopupObject.SetActive(true);
    }

    public void CloseNewAnimalPopup()
    {
        Core_Ads.AdManager.HideBanner();
   
        newAnimalPopup.SetActive(false);

    }

    public void ShowLevelUpPopup()
    {
        closeLevelUpPopupObject.SetActive(false);
        Core_Audio.SFX.LevelUp();
        levelUpPopup.SetActive(true);
        // Shows CurrentLevel + 1, matching the one-based level number used by the XP bar.
        newLevelText.text = (Core_Merge.XPManager.CurrentLevel + 1).ToString();
        // The slot reward line shows while CurrentLevel is at most 3, the range in which
        // SlotsUnlocked still grows with level.
        if (Core_Merge.XPManager.CurrentLevel <= 3)
            slotRewardTextOject.SetActive(true);
        else
            slotRewardTextOject.SetActive(false);

        Core_Ads.AdManager.ShowBanner();

        StartCoroutine(WaitToDismissLevelUpPopup());
    }

    public void CloseLevelUpPopup()
    {
   
        levelUpPopup.SetActive(false);
        // The bar level is updated before UpdateBar runs, so the fill is measured against the new
        // level.
        Core_Merge.PlayerCurrency.AllowGemUpdate(true);
        Core_Merge.XPManager.UpdateLevelForBar();
        Core_Merge.XPManager.UpdateBar();

        if (needToMoveSlots)
        {
            needToMoveSlots = false;
            Core_Merge.SlotPositioner.ApplySlotStates(true);
        }
        Core_Ads.AdManager.HideBanner();
    }

    public void ApplySlotsOnPopupClose()
    {
        needToMoveSlots = true;
    }

}
