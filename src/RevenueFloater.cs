/*
 * Shows a formatted revenue amount in its text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevenueFloater : MonoBehaviour
{
    [SerializeField] private Text revText = null;

    public void Setup(string revenueAmount)
    {
        revText.text = revenueAmount;
    }   
}
