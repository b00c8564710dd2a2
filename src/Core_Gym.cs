/*
 * Exposes the scene's GymManager statically, looked up once in Awake.
 */
using UnityEngine;

public class Core_Gym : MonoBehaviour
{
    public static GymManager GymManager;

    void Awake()
    {
        GymManager = (GymManager)FindObjectOfType(typeof(GymManager));
    }
}
