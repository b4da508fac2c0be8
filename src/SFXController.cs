/*
 * Plays Sound assets. On a Sound's first Play it creates one SoundPlayer child for it, and it
 * reuses that player afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class SFXController : MonoBehaviour
{
    private Dictionary<Sound, SoundPlayer> soundPlayers = new Dictionary<Sound, SoundPlayer>();

    /// <summary>
    /// This starts false, so nothing plays and no player is created until SfxsEnabled is set to
    /// true.
    /// </summary>
    private bool sfxsEnabled;

    private static SFXController instance;
    public static SFXController Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }

    public void Play(Sound sound)
    {
        if (!sfxsEnabled)
            return;

        if (!soundPlayers.ContainsKey(sound))
        {
            SoundPlayer soundPlayer = new GameObject().AddComponent<SoundPlayer>();
            soundPlayer.Initialize(transform, sound);
            soundPlayers.Add(sound, soundPlayer);
        }

        soundPlayers[sound].Play();
    }

    public bool SfxsEnabled { set { sfxsEnabled = value; } }
}
