/*
 * Plays a shared image particle effect under a given parent and stops it animationDuration seconds
 * later.
 */
using System.Collections;
using UnityEngine;

public class BuyStuffParticleSystem : MonoBehaviour
{
    [SerializeField]
    private ImageParticleSystem imageParticleSystem = default;

    public float animationDuration = 5;

    private IEnumerator animationStopTimerCoroutine;

    private static BuyStuffParticleSystem instance;
    public static BuyStuffParticleSystem Instance { get { return instance; } }

    public void Awake()
    {
        instance = this;
    }

    public void Play(Transform parent)
    {
        // Passing false keeps the local position, rotation and scale, so the effect sits at the
        // same offset inside each new parent.
        transform.SetParent(parent, false);

        imageParticleSystem.Play();
        TimedAnimationStop();
    }

    private void TimedAnimationStop()
    {
        // Any pending stop is cancelled first, so repeated Play calls stop the effect
        // animationDuration seconds after the last call, not the first.
        StopTimer();

        animationStopTimerCoroutine = AnimationStopTimer();
        StartCoroutine(animationStopTimerCoroutine);
    }

    private void StopTimer()
    {
        if (animationStopTimerCoroutine != null)
        {
            StopCoroutine(animationStopTimerCoroutine);
        }
    }

    private IEnumerator AnimationStopTimer()
    {
        yield return new WaitForSeconds(animationDuration);
        imageParticleSystem.Stop();
    }
}
