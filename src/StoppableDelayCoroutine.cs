using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Calls back after a delay; a new Delay stops the one still waiting, so only the last call
/// fires.
/// </summary>
public class StoppableDelayCoroutine : MonoBehaviour
{
    private IEnumerator delayCoroutine;

    public void Delay(float seconds, Action callback)
    {
        if (delayCoroutine != null)
        {
            StopCoroutine(delayCoroutine);
        }

        delayCoroutine = DelayCoroutine(seconds, callback);
        StartCoroutine(delayCoroutine);
    }

    private IEnumerator DelayCoroutine(float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);

        delayCoroutine = null;
        callback();
    }
}
