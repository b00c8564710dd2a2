/*
 * Finds the scene's ScreenManager once in Awake and exposes it through a static field for other
 * scripts.
 */
using UnityEngine;

public class Core_Map : MonoBehaviour {
    public static ScreenManager ScreenManager;

    private void Awake() {
        ScreenManager = (ScreenManager)FindObjectOfType(typeof(ScreenManager));
    }
}
