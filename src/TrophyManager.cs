/*
 * Holds the trophy count. Changes clamp the count at zero, check trophy unlocks and save currency,
 * while LoadData sets the count directly without doing either.
 */
using UnityEngine;

public class TrophyManager : MonoBehaviour
{
    public int Trophies { get; private set; }

    private void Awake()
    {
        Trophies = 0;
    }

    public void ChangeTrophies(int amount)
    {
        Trophies += amount;

        if(Trophies < 0)
            Trophies = 0;    

        Core_Merge.UnlockManager.CheckTrophyUnlocks();

        Core_Merge.SaveLoad.SaveCurrency();
    }

    public void LoadData(int trophyCount)
    {
        Trophies = trophyCount;
    }
}
