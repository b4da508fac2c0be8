// Stand-in for pTween, the small coroutine tween helper (static To/OnComplete returning IEnumerators).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine tweens: each step runs once per frame over game time (Time.deltaTime), and the last
/// step always writes the exact end value.
/// </summary>
public static class pTween
{
    /// <summary>
    /// Calls onUpdate with t from 0 to 1 over duration seconds.
    /// </summary>
    public static IEnumerator To(float duration, Action<float> onUpdate)
    {
        return To(duration, 0f, 1f, onUpdate);
    }

    /// <summary>
    /// Calls onUpdate with a value going linearly from 'from' to 'to' over duration seconds.
    /// </summary>
    public static IEnumerator To(float duration, float from, float to, Action<float> onUpdate)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            onUpdate(from + (to - from) * (elapsed / duration));
            yield return null;
            elapsed += Time.deltaTime;
        }
        onUpdate(to);
    }

    /// <summary>
    /// Runs the tween to its end, then calls onComplete. Stopping it before then skips onComplete.
    /// </summary>
    public static IEnumerator OnComplete(IEnumerator tween, Action onComplete)
    {
        while (tween.MoveNext())
        {
            yield return tween.Current;
        }
        onComplete();
    }
}
