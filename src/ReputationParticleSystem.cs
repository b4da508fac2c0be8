using UnityEngine;

/// <summary>
/// The reputation stars of the level-up screen, an ImageParticleSystem of their own.
/// </summary>
public class ReputationParticleSystem : MonoBehaviour
{
    [SerializeField]
    private ImageParticleSystem imageParticleSystem;

    public void Stop()
    {
        imageParticleSystem.Stop();
    }
}
