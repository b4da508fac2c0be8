/*
 * One looping music layer that can take over from another loop in step and fades in or out over
 * fadeDuration seconds. Each entry point calls StopAllCoroutines, so a fade-in and a fade-out
 * never run at once.
 */
using System.Collections;
using UnityEngine;

public class MusicLoop : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource = default;

    [SerializeField]
    private float tempo = default;
    public float Tempo { get { return tempo; } }

    private float volume = 0.5f;
    private float fadeDuration = 0.05f;

    public void Play(MusicLoop currentlyPlayingMusicLoop)
    {
        StopAllCoroutines();

        audioSource.Play();
        // The other loop's sample position is scaled by the tempo ratio and wrapped into this
        // clip. With the other loop at sample 44100 and tempo 120, and this loop at tempo 60, the
        // result is 44100 / 60 * 120 = 88200, then taken modulo this clip's sample count.
        audioSource.timeSamples = Mathf.RoundToInt(currentlyPlayingMusicLoop.TimeSamples / tempo * currentlyPlayingMusicLoop.Tempo) % audioSource.clip.samples;

        StartCoroutine(FadeIn());
    }

    private IEnumerator FadeIn()
    {
        yield return StartCoroutine(pTween.To(fadeDuration, 0, volume,
            t =>
            {
                audioSource.volume = t;
            }));
    }

    /// <summary>
    /// Starts with no fade and leaves the volume wherever the last fade left it.
    /// </summary>
    public void Play()
    {
        StopAllCoroutines();

        audioSource.Play();
    }

    public void Stop()
    {
        StopAllCoroutines();

        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        yield return StartCoroutine(pTween.To(fadeDuration, volume, 0,
            t =>
            {
                audioSource.volume = t;
            }));

        audioSource.Stop();
    }

    public float Time { get { return audioSource.time; } }
    public int TimeSamples { get { return audioSource.timeSamples;  } }
}
