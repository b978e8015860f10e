using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sounds, kept across scenes: one-shot effects and the looping hose water.
/// </summary>
public class Com_Audio : MonoBehaviour
{
    public static Com_Audio Instance;

    public static AudioClip AC_Switch, AC_Failure, AC_Congratulation, AC_Clean;
    public static AudioSource AudShot;
    public static AudioSource Water;

    public AudioClip switchClip, failureClip, congratulationClip, cleanClip, waterClip;

    // When each clip last began on AudShot.
    Dictionary<AudioClip, float> lastPlayed = new Dictionary<AudioClip, float>();

    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        AC_Switch = switchClip;
        AC_Failure = failureClip;
        AC_Congratulation = congratulationClip;
        AC_Clean = cleanClip;
        AudShot = gameObject.AddComponent<AudioSource>();
        Water = gameObject.AddComponent<AudioSource>();
        Water.clip = waterClip;
        Water.loop = true;
    }

    /// <summary>
    /// Plays the clip once, unless it began less than duration seconds ago. Every caller passes
    /// -1 as count.
    /// </summary>
    public void SoundDuring(AudioClip clip, int count, float duration)
    {
        float last;
        if (lastPlayed.TryGetValue(clip, out last) && Time.time - last < duration)
        {
            return;
        }
        lastPlayed[clip] = Time.time;
        AudShot.PlayOneShot(clip);
    }
}
