/*
 * Builds one team's lane of track sprites and shows its rank and finishing place. Setup must run
 * before RemoveGuideSection, because Setup fills the list of player-coloured sprites that
 * RemoveGuideSection turns back to the plain look by runner index.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceTrack : MonoBehaviour
{
    [SerializeField] private TextMesh rankText = null;
    [SerializeField] private TextMesh placementText = null;
    [SerializeField] private Sprite finishSprite = null;
    [SerializeField] private Sprite mainOthersSprite = null;
    [SerializeField] private Sprite mainPlayerSprite = null;
    [SerializeField] private Sprite startOthersSprite = null;
    [SerializeField] private Sprite startPlayerSprite = null;
    [SerializeField] private Sprite toFinishSprite = null;
    private List<SpriteRenderer> playerTrackSprites = new List<SpriteRenderer>();

    public void Setup(int xLength, bool isPlayerTrack, int rank)
    {
        placementText.gameObject.SetActive(false);
        rankText.text = "RANK " + rank;

        // The list is rebuilt on each call, so sprites from an earlier Setup are no longer
        // tracked.
        playerTrackSprites = new List<SpriteRenderer>();

        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                var spriteRenderer = new GameObject().AddComponent<SpriteRenderer>();
                spriteRenderer.gameObject.layer = gameObject.layer;
                spriteRenderer.transform.SetParent(transform);
                // Columns sit 40 units apart starting at x -21 (column 0 at -21, column 5 at 179),
                // and the two rows sit at y 0.5 and -0.5.
                spriteRenderer.transform.localPosition = new Vector3(-21 + i * 40f, 0.5f - j, 0f);
                spriteRenderer.transform.localScale = new Vector3(1f, 1f, 1f);

                // Both end columns get the finish piece, column 1 the start piece, column 4 the
                // approach to the finish, and columns 2 and 3 the main piece.
                if (i == 0 || i == 5)
                {
                    spriteRenderer.sprite = finishSprite;
                }
                else if (i == 1)
                {
                    spriteRenderer.sprite = isPlayerTrack ? startPlayerSprite : startOthersSprite;
                }
                else if (i == 4)
                {
                    spriteRenderer.sprite = toFinishSprite;
                }
                else
                {
                    spriteRenderer.sprite = isPlayerTrack ? mainPlayerSprite : mainOthersSprite;
                }

                // On a player track this collects six renderers in creation order, two rows each
                // for columns 1, 2 and 3. Other tracks collect none.
                if (spriteRenderer.sprite == mainPlayerSprite || spriteRenderer.sprite == startPlayerSprite)
                {
                    playerTrackSprites.Add(spriteRenderer);
                }
            }
        }
    }

    /// <summary>
    /// Entries runnerIndex*2 and runnerIndex*2+1 are the two rows of one column, so index 0 is
    /// column 1 and index 2 is column 3. Only indexes 0 to 2 on a player track are in range.
    /// </summary>
    public void RemoveGuideSection(int runnerIndex)
    {
        playerTrackSprites[runnerIndex * 2].sprite = mainOthersSprite;
        playerTrackSprites[runnerIndex * 2 + 1].sprite = mainOthersSprite;
    }

    public void ShowPlacementText(string textToShow)
    {
        placementText.gameObject.SetActive(true);
        placementText.text = textToShow;
    }
}
