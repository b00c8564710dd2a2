/*
 * Editor-filled list of Boost assets looked up by index; an index at or past Count logs a message
 * and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostList : MonoBehaviour
{
    [SerializeField] private List<Boost> boostList;

    public Boost BoostOfIndex(int index)
    {
        if (index >= boostList.Count)
        {
            Debug.Log("ERROR: Asked for level " + index);
            return null;
        }

        return boostList[index];
    }

    public int NumberOfBoosts()
    {
        return boostList.Count;
    }
}
