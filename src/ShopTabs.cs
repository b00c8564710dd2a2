/*
 * Switches the shop between its runner, track upgrade and boost pages. Exactly one page shows its
 * content and its highlighted button, while the other two show their plain buttons.
 */
using UnityEngine;

public class ShopTabs : MonoBehaviour
{
    [SerializeField] private GameObject runnerContent = null;
    [SerializeField] private GameObject trackContent = null;
    [SerializeField] private GameObject boostContent = null;

    [SerializeField] private GameObject runnerButtonActive = null;
    [SerializeField] private GameObject trackButtonActive = null;
    [SerializeField] private GameObject boostButtonActive = null;

    [SerializeField] private GameObject runnerButtonInactive = null;
    [SerializeField] private GameObject trackButtonInactive = null;
    [SerializeField] private GameObject boostButtonInactive = null;



	private void Start()
    {
        // Opening on the runner page ensures that only one tab is visible from the start.
        ShowTab(ShopCategory.Runner);
    }

    /// <summary>
    /// All three pages are set from the same comparison, so one call fully replaces the previous
    /// state. A category outside these three hides every page and shows every inactive button.
    /// </summary>
    public void ShowTab(ShopCategory category)
    {
        runnerContent.SetActive(category == ShopCategory.Runner);
        runnerButtonActive.SetActive(category == ShopCategory.Runner);
        runnerButtonInactive.SetActive(!(category == ShopCategory.Runner));
        trackContent.SetActive(category == ShopCategory.TrackUpgrade);
        trackButtonActive.SetActive(category == ShopCategory.TrackUpgrade);
        trackButtonInactive.SetActive(!(category == ShopCategory.TrackUpgrade));
        boostContent.SetActive(category == ShopCategory.Boost);
        boostButtonActive.SetActive(category == ShopCategory.Boost);
        boostButtonInactive.SetActive(!(category == ShopCategory.Boost));
    }

}
