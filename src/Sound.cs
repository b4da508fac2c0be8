/*
 * Asset settings for one sound effect: clips, pitch and volume ranges, voice count.
 */
using UnityEngine;

public class Sound : ScriptableObject
{
    public AudioClip[] AudioClips;
    public bool NoRepeat;
    public float MinPitch = 1;
    public float MaxPitch = 1;
    public float MinVolume = 0.5f;
    public float MaxVolume = 0.5f;
    public int AmountOfAudioSources = 1;
}
