using UnityEngine;
using UnityEngine.EventSystems;

using Core_Ads;
using Core_Merge;
using Core_Race;

public class Btn_DoubleSpeed : MonoBehaviour, IPointerClickHandler 
{
    private TutorialTag tutorialTag = TutorialTag.Any;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Ignored while double speed is already active or the tutorial forbids it.
        if (!PowerUps.IsDoubleSpeed && TutorialManager.IsAllowedToUse(tutorialTag))
        {
            // This build flag grants fixed money, gems and optionally trophies instead of showing
            // an ad.
            if (GameConfig.UABuild)
            {
                PlayerCurrency.AddMoney(new System.Numerics.BigInteger(4000000000000000000));
                PlayerCurrency.AddGems(99999);

                if (GameConfig.UABuildGetTrophies)
                {
                    TrophyManager.ChangeTrophies(100);
                }
            }
            else
            {
                // The normal path offers a rewarded ad for double speed.
                AdPopup.ShowPopup(VideoWatchedReason.DoubleSpeed);
            }
        }
    }
}
