/*
 * Shows one team's pre-race card with a sprite and a rank label for each runner. Setup reads
 * characters 0 to 3, so the list must hold at least four, as each team's Racers list does when
 * RaceCardManager.Show passes it in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceCardItem : MonoBehaviour
{
    [SerializeField]
    private Image runner1Image;
    [SerializeField]
    private Image runner2Image;
    [SerializeField]
    private Image runner3Image;
    [SerializeField]
    private Image runner4Image;
    [SerializeField]
    private Text runner1Level;
    [SerializeField]
    private Text runner2Level;
    [SerializeField]
    private Text runner3Level;
    [SerializeField]
    private Text runner4Level;

    public void Setup(List<Character> characters)
    {
        // The level labels are filled from Rank.
        runner1Image.sprite = characters[0].MergeSprite;
        runner2Image.sprite = characters[1].MergeSprite;
        runner3Image.sprite = characters[2].MergeSprite;
        runner4Image.sprite = characters[3].MergeSprite;
        runner1Level.text = characters[0].Rank.ToString();
        runner2Level.text = characters[1].Rank.ToString();
        runner3Level.text = characters[2].Rank.ToString();
        runner4Level.text = characters[3].Rank.ToString();
    }
}
