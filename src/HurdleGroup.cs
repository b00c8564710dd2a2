/*
 * Maps a team index to that lane's hurdle at one hurdle position and stands every hurdle in the
 * group back up.
 */
using System.Collections.Generic;
using UnityEngine;

public class HurdleGroup : MonoBehaviour
{

    [SerializeField]
    private List<Hurdle> hurdles;

    public Hurdle HurdleForTeam(int team)
    {
        return hurdles[team];
    }

    public void ResetAll()
    {
        foreach(Hurdle hurdle in hurdles)
        {
            hurdle.Reset();
        }
    }
}
