/*
 * Pauses and resumes one music track. It saves the sample position on stop and seeks back to it
 * right after Play, so the first resume starts at sample 0.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicController : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource = default;
    private int timeSamplesPauseTime;

    private static MusicController instance;
    public static MusicController Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }

    public void ShouldPlay(bool yes)
    {
        if (yes)
        {
            // Repeated calls with the same flag return early, so playback is not restarted and the
            // saved position is not overwritten.
            if (audioSource.isPlaying)
                return;

            audioSource.Play();
            audioSource.timeSamples = timeSamplesPauseTime;

            return;
        }
            
        if (!audioSource.isPlaying)
            return;

        timeSamplesPauseTime = audioSource.timeSamples;
        audioSource.Stop();
    }
}
