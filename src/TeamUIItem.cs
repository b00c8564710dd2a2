/*
 * Fills a team row with its name and rank, plus each runner's merge sprite and rank.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeamUIItem : MonoBehaviour
{
    [SerializeField] private Text nameText = null;
    [SerializeField] private List<Image> runnerImages = new List<Image>();
    [SerializeField] private List<Text> runnerLevelTexts = new List<Text>();

    public int Rank { get; private set; }

    /// <summary>
    /// Characters map to images and level texts by index, so both lists need at least as many
    /// entries as there are characters. Entries beyond the count keep their old content.
    /// </summary>
    public void Setup(List<Character> characters, string teamName, int rank)
    {
        Rank = rank;

        nameText.text = teamName;

        for (int i = 0; i < characters.Count; i++)
        {
            runnerImages[i].sprite = characters[i].MergeSprite;
            runnerLevelTexts[i].text = characters[i].Rank.ToString();
        }
    }
}
