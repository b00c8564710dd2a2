/*
 * Holds one AudioSource per game sound, each played by a method of the same name. Every method
 * first asks CanPlay, which blocks all sounds while the loading screen object is active. This
 * means sounds triggered during loading are dropped, not queued.
 */
using UnityEngine;

public class Audio_SFX : MonoBehaviour
{

    [SerializeField]
    private AudioSource levelUp;

    [SerializeField]
    private AudioSource merge;

    [SerializeField]
    private AudioSource newMerge;

    [SerializeField]
    private AudioSource crossLine;

    [SerializeField]
    private AudioSource speedUp;

    [SerializeField]
    private AudioSource openBox;

    [SerializeField]
    private AudioSource buyRunner;

    [SerializeField]
    private AudioSource runnerOnTrack;

    [SerializeField]
    private AudioSource boxSpawn;

    /// <summary>
    /// Used only as a gate. Its own active flag decides whether any effect may play.
    /// </summary>
    [SerializeField]
    private GameObject loadingScreen;

    public void LevelUp()
    {
        if (CanPlay())
        {
            levelUp.Play();
        }
    }

    public void Merge()
    {
        if (CanPlay())
        {
            merge.Play();
        }
    }

    public void NewMerge()
    {
        if (CanPlay())
        {
            newMerge.Play();
        }
    }

    public void CrossLine()
    {
        if (CanPlay())
        {
            crossLine.Play();
        }
    }

    public void SpeedUp()
    {
        if (CanPlay())
        {
            speedUp.Play();
        }
    }

    public void OpenBox()
    {
        if (CanPlay())
        {
            openBox.Play();
        }
    }

    public void BuyRunner()
    {
        if (CanPlay())
        {
            buyRunner.Play();
        }
    }

    public void RunnerOnTrack()
    {
        if (CanPlay())
        {
            runnerOnTrack.Play();
        }
    }

    public void BoxSpawn()
    {
        if (CanPlay())
        {
            boxSpawn.Play();
        }
    }

    /// <summary>
    /// activeSelf reads only the object's own flag, so a loading screen whose parent is disabled
    /// still blocks sounds.
    /// </summary>
    private bool CanPlay()
    {
        if (loadingScreen.activeSelf)
        {
            return false;
        }

        return true;
    }
}
