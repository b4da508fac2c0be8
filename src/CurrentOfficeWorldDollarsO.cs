/*
 * Shows the player's office world dollars in this object's Text component, either set at once or
 * counted one unit at a time toward the stored value. A rising count plays particles and a sound
 * on each step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrentOfficeWorldDollarsO : MonoBehaviour {
    /// <summary>
    /// The value on screen, which lags behind the stored value while a count is running.
    /// </summary>
    int currentOfficeWorldDollars;
    Text text;
    [SerializeField] Transform particlesPivot;
    [SerializeField] ImageParticleSystem imageParticleSystem;
    [SerializeField] Sound sound;
    float animationStepDurationUp = 0.1f;
    float animationStepDurationDown = 0.05f;
    void Awake () {
        text = GetComponent<Text>();
        
    }
    public void Refresh (bool animate) {
        // A coroutine cannot be started on an inactive object, so the value is set at once
        // instead.
        if (animate && gameObject.activeInHierarchy) {
            // A count still running is taken over by the new one, which goes on from its value.
            StopAllCoroutines ();
            StartCoroutine (AnimatedChange ());
        } else {
            currentOfficeWorldDollars = UserDataController.Instance.Data.OfficeWorldDollars;
            text.text = currentOfficeWorldDollars.ToString();
        }
    }
    IEnumerator AnimatedChange () {
        if (currentOfficeWorldDollars < UserDataController.Instance.Data.OfficeWorldDollars) {
            imageParticleSystem.Play ();
        }
        // The stored value is read again on every step, so a change during the count redirects it.
        // Going from 3 to 6 takes three steps of 0.1 s.
        while (currentOfficeWorldDollars != UserDataController.Instance.Data.OfficeWorldDollars) {
            if (currentOfficeWorldDollars < UserDataController.Instance.Data.OfficeWorldDollars) {
                SFXController.Instance.Play (sound);
                currentOfficeWorldDollars += 1;
                text.text = currentOfficeWorldDollars.ToString();
                yield return new WaitForSeconds(animationStepDurationUp);
            } else {
                currentOfficeWorldDollars -= 1;
                text.text = currentOfficeWorldDollars.ToString();
                yield return new WaitForSeconds(animationStepDurationDown);
            }
        }
        // Called whether or not the particles were started.
        imageParticleSystem.Stop ();
    }
}
