/*
 * On click, when double speed is not already active and the tutorial allows it, either opens the
 * double-speed ad popup or, when GameConfig.UABuild is set, grants a fixed large sum of money and
 * 99999 gems, plus a trophy change of 100 if that option is on.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_DoubleSpeed : MonoBehaviour, IPointerClickHandler 
{
    private TutorialTag tutorialTag = TutorialTag.Any;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!Core_Merge.PowerUps.IsDoubleSpeed && Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            if (Core_Merge.GameConfig.UABuild)
            {
                Core_Merge.PlayerCurrency.AddMoney(new System.Numerics.BigInteger(4000000000000000000));
                Core_Merge.PlayerCurrency.AddGems(99999);

                if (Core_Merge.GameConfig.UABuildGetTrophies)
                {
                    Core_Race.TrophyManager.ChangeTrophies(100);
                }
            }
            else
            {
                Core_Ads.AdPopup.ShowPopup(VideoWatchedReason.DoubleSpeed);
            }
        }
    }
}
