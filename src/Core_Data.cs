/*
 * Publishes the scene's list components as static fields, found once in Awake so other scripts can
 * read them from Start onward.
 */
using UnityEngine;

public class Core_Data : MonoBehaviour
{
    public static BoostList BoostList;
    public static CharacterList CharacterList;
    public static TrackUpgradeList TrackUpgradeList;

	void Awake()
	{
        BoostList = (BoostList)FindObjectOfType(typeof(BoostList));
        CharacterList = (CharacterList)FindObjectOfType(typeof(CharacterList));
        TrackUpgradeList = (TrackUpgradeList)FindObjectOfType(typeof(TrackUpgradeList));
    }
}
