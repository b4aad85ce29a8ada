/*
 * Each method plays one clip once on the shared audioSource through PlayOneShot, so overlapping
 * calls layer instead of cutting each other off; callers reach it through Sound.Instance.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects; made in the first scene and kept across scenes.
/// </summary>
public class Sound : MonoBehaviour
{
    public static Sound Instance;

    public AudioSource audioSource;
    public AudioClip clip_Click;
    public AudioClip clip_Boom;
    public AudioClip clip_No_9;
    public AudioClip clip_UnSwap;
    public AudioClip clip_Pass;
    public AudioClip clip_Fail;

    void Awake()
    {
        // Only the first copy registers and survives scene loads; a copy in a later scene leaves
        // Instance on the kept one.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void click()
    {
        audioSource.PlayOneShot(clip_Click);
    }

    public void boom()
    {
        audioSource.PlayOneShot(clip_Boom);
    }

    public void No_9()
    {
        audioSource.PlayOneShot(clip_No_9);
    }

    public void unSwap()
    {
        audioSource.PlayOneShot(clip_UnSwap);
    }

    public void pass()
    {
        audioSource.PlayOneShot(clip_Pass);
    }

    public void fail()
    {
        audioSource.PlayOneShot(clip_Fail);
    }
}
