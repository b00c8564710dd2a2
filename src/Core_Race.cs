/*
 * Holds static references to the race components so any script can reach them as Core_Race fields.
 * Awake fills each field with an active instance found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Core_Race : MonoBehaviour
{
    #region Variables

    public static OpposingTeams OpposingTeams;
    public static RaceCamera RaceCamera;
    public static RaceCardManager RaceCardManager;
    public static RaceFlow RaceFlow;
    public static RaceManager RaceManager;
    public static TrophyManager TrophyManager;
    
    #endregion

    #region Mono Behaviour Functions

    /// <summary>
    /// Filling these in Awake makes them available to code that runs from Start onward; a type
    /// absent from the scene leaves its field null.
    /// </summary>
    private void Awake()
    {
        OpposingTeams = (OpposingTeams) FindObjectOfType(typeof(OpposingTeams));
        RaceCamera = (RaceCamera) FindObjectOfType(typeof(RaceCamera));
        RaceCardManager = (RaceCardManager) FindObjectOfType(typeof(RaceCardManager));
        RaceFlow = (RaceFlow) FindObjectOfType(typeof(RaceFlow));
        RaceManager = (RaceManager) FindObjectOfType(typeof(RaceManager));
        TrophyManager = (TrophyManager) FindObjectOfType(typeof(TrophyManager));
    }

    #endregion
}
