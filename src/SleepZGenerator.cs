using UnityEngine;

/// <summary>
/// Lets Zs rise above a sleeper; the Zs are image particles, so those already out finish rising
/// after StopGenerating.
/// </summary>
public class SleepZGenerator : MonoBehaviour
{
    [SerializeField]
    private ImageParticleSystem imageParticleSystem;

    public void StartGenerating()
    {
        imageParticleSystem.Play();
    }

    public void StopGenerating()
    {
        imageParticleSystem.Stop();
    }
}
