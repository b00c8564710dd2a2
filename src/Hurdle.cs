/*
 * One lane's hurdle, driven by RaceItem: a failed jump plays its knock-over animation, a perfect
 * jump shows an optional flash, and a race reset stands it upright again.
 */
using UnityEngine;

public class Hurdle : MonoBehaviour
{

    [SerializeField]
    private GameObject flash;
    [SerializeField]
    private Animation anim;
    [SerializeField]
    private Transform hurdleTrans;

    /// <summary>
    /// Sets rotation only; Unity also calls a method with this name in the editor when the
    /// component is added or reset.
    /// </summary>
    public void Reset()
    {
        hurdleTrans.localEulerAngles = new Vector3(-90, 0, 0);
    }

    public void TryToDoFlash()
    {
        if(flash != null)
        {
            flash.SetActive(true);
        }
    }

    public void KnockOver()
    {
        anim.Play();
    }

    public void PerfectJump()
    {
        if(flash != null)
        {
            flash.SetActive(true);
        }
    }
}
