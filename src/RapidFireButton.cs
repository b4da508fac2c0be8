/*
 * Pointer down drops any repeat still running, starts a coroutine and fires at once; the coroutine
 * waits firstDelay and then fires every fireInterval until pointer up stops it through the stored
 * enumerator.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Fires once when pressed and, while held, again every fireInterval after firstDelay.
/// </summary>
public class RapidFireButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private float firstDelay = 0.5f;
    [SerializeField]
    private float fireInterval = 0.1f;

    private IEnumerator rapidFireCoroutine;

    public event Action OnFire;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        // Without this, a second press before release would leave the older coroutine firing
        // alongside the new one.
        StopRapidFire();

        // Started before the first shot, which may switch this button off.
        rapidFireCoroutine = RapidFire();
        StartCoroutine(rapidFireCoroutine);

        Fire();
    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {
        StopRapidFire();
    }

    /// <summary>
    /// With the defaults, repeats come 0.5 s after the press, then at 0.6 s, 0.7 s, and so on.
    /// </summary>
    private IEnumerator RapidFire()
    {
        yield return new WaitForSeconds(firstDelay);

        while (true)
        {
            Fire();
            yield return new WaitForSeconds(fireInterval);
        }
    }

    private void StopRapidFire()
    {
        if (rapidFireCoroutine != null)
        {
            StopCoroutine(rapidFireCoroutine);
            rapidFireCoroutine = null;
        }
    }

    private void Fire()
    {
        if (OnFire != null)
        {
            OnFire.Invoke();
        }
    }
}
