/*
 * Plays a Sound by rotating through its own AudioSources, so up to AmountOfAudioSources clips can
 * overlap. Each play picks a random clip, pitch and volume.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    private Sound sound;

    private int currentAudioClipIndex;

    private AudioSource[] audioSources;
    private int currentAudioSourceIndex;

    public void Initialize(Transform parentTransform, Sound sound)
    {
        transform.SetParent(parentTransform);
        name = sound.name;

        this.sound = sound;

        audioSources = new AudioSource[sound.AmountOfAudioSources];
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    public void Play()
    {
        currentAudioSourceIndex = ((currentAudioSourceIndex + 1) % audioSources.Length);

        // Pitch is drawn evenly in octaves: MinPitch 0.5 and MaxPitch 2 give logs of -1 and 1, and
        // a random value of 0.5 lands on 2^0 = 1.
        audioSources[currentAudioSourceIndex].pitch = Mathf.Pow(2, Mathf.Lerp(Mathf.Log(sound.MinPitch, 2), Mathf.Log(sound.MaxPitch, 2), Random.value));
        audioSources[currentAudioSourceIndex].volume = Random.Range(sound.MinVolume, sound.MaxVolume);

        if (sound.NoRepeat)
        {
            // The int Random.Range excludes its maximum, so the step is 1 to Length-1 and the clip
            // always changes when there are at least two. With 3 clips at index 0, the next index
            // is 1 or 2.
            currentAudioClipIndex = ((currentAudioClipIndex + Random.Range(1, sound.AudioClips.Length)) % sound.AudioClips.Length);
        }
        else
        {
            currentAudioClipIndex = ((currentAudioClipIndex + Random.Range(0, sound.AudioClips.Length)) % sound.AudioClips.Length);
        }

        audioSources[currentAudioSourceIndex].clip = sound.AudioClips[currentAudioClipIndex];
        audioSources[currentAudioSourceIndex].Play();
    }
}
