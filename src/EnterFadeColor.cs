/*
 * Fades a set of UI images from one colour to another each time its State is entered, and nothing
 * else. Awake subscribes to the State's enter event and logs an error when no images are assigned.
 * Run drives a pTween over duration and writes the interpolated colour into every image. Unlike
 * the chain-state version, finishing the fade does not move any state on.
 */
using System.Collections;
using System.Collections.Generic;
using MStates;
using UnityEngine;
using UnityEngine.UI;

public class EnterFadeColor : MonoBehaviour
{
    [SerializeField] private Image[] images;
    [SerializeField] private float duration = 0.4f;
    [SerializeField] private Color startColor = new Color(0.2f, 0.2f, 0.2f, 0.0f);
    [SerializeField] private Color targetColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    private IEnumerator runCoroutine;

    private float r;
    private float g;
    private float b;
    private float a;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;

        if (images.Length == 0)
        {
            // The message names the grandparent object, so this line needs the component to sit at
            // least two levels deep.
            Debug.LogError("No images on FadeColor: " + transform.parent.parent.name);
        }
    }

    private void OnEnter()
    {
        // A fade still running, with its tween, is stopped, so two fades never run over the same
        // images.
        StopAllCoroutines();
        StartCoroutine(Run());
    }

    private IEnumerator Run()
    {
        // With the default colours, t = 0.5 gives r, g and b of Lerp(0.2, 1, 0.5) = 0.6 and an
        // alpha of 0.5.
        yield return StartCoroutine(pTween.To(
            duration,
            t => {
                r = Mathf.Lerp(startColor.r, targetColor.r, t);
                g = Mathf.Lerp(startColor.g, targetColor.g, t);
                b = Mathf.Lerp(startColor.b, targetColor.b, t);
                a = Mathf.Lerp(startColor.a, targetColor.a, t);

                for (int i = 0; i < images.Length; i++)
                {
                    // Every image gets the same colour on each step.
                    images[i].color = new Color(r, g, b, a);
                }
            }
        ));

    }
}
