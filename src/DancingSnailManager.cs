/*
 * Runs the snail's appearance cycle. ResetSnail hides the snail and starts a countdown; when the
 * countdown has passed and the track screen is active, the snail is placed at its start position
 * and shown. A tap leads to ChooseReward, which opens an ad popup for gems or income and
 * alternates between the two on each call. Start only hides the snail, so the cycle begins at the
 * first ResetSnail call.
 */
using System.Collections;
using UnityEngine;

public class DancingSnailManager : MonoBehaviour {

    [SerializeField] private DancingSnail dancingSnail;

    [SerializeField] private Vector3 snailStartPosition;

    private enum RewardToOffer {
        Income,
        Gems
    }

    /// <summary>
    /// The serialized value picks which reward is offered first.
    /// </summary>
    [SerializeField]
    private RewardToOffer nextReward;

    [SerializeField]
    private float timeBetweenSnails = 90;

    void Start() {
        dancingSnail.gameObject.SetActive(false);

        dancingSnail.ResetScale();
    }
    
    private IEnumerator TimeToSnailRoutine() {
        float time = 0;

        // Time keeps accruing on other screens, so the wait is for the total time and then for the
        // track: with the default 90 seconds, after 120 seconds on the map the snail appears on
        // the first frame back on the track.
        while (time < timeBetweenSnails || Core_Map.ScreenManager.activeLocation != Location.Track) {
            time += Time.deltaTime;
            yield return null;

        }
        
        SnailAppears();        
    }

    private void SnailAppears() {
        dancingSnail.transform.position = snailStartPosition;
        dancingSnail.gameObject.SetActive(true);

        dancingSnail.DoYourThing();
    }

    public void ResetSnail() {
        dancingSnail.gameObject.SetActive(false);
        dancingSnail.ResetScale();

        // Each reset starts a new countdown from zero.
        StartCoroutine(TimeToSnailRoutine());
    }

    public void ChooseReward() {
        switch (nextReward) {
            case RewardToOffer.Gems:
                Core_Ads.AdPopup.ShowPopup(VideoWatchedReason.Gems);
                break;

            case RewardToOffer.Income:
                Core_Ads.AdPopup.ShowPopup(VideoWatchedReason.MoreIncome);
                break;
        }

        ChooseNextReward();
    }

    /// <summary>
    /// Flips between the two rewards, so offers alternate from whichever value was serialized.
    /// </summary>
    private void ChooseNextReward() {
        switch (nextReward) {
            case RewardToOffer.Gems:
                nextReward = RewardToOffer.Income;
                break;

            case RewardToOffer.Income:
                nextReward = RewardToOffer.Gems;
                break;
        }
    }
}
