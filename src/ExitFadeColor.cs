/*
 * On exiting the sibling State, tweens the colour of every listed image from startColor to
 * targetColor over duration seconds through pTween.To. Each channel is interpolated separately
 * into r, g, b and a, and then one shared colour is written to all images. Awake logs an error
 * when the images array is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MStates;

public class ExitFadeColor : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image[] images;
    [SerializeField]
    private float duration = 0.4f;
    [SerializeField]
    private Color startColor = new Color(0.2f, 0.2f, 0.2f, 0);
    [SerializeField]
    private Color targetColor = new Color(1, 1, 1, 1);
    private IEnumerator runCoroutine;

    private float r;
    private float g;
    private float b;
    private float a;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnExit += OnExit;
        if(images.Length == 0)
        {
            Debug.LogError("No images on FadeColor: " + transform.parent.parent.name);
        }
    }

    private void OnExit()
    {
        // StartCoroutine needs this GameObject to be active at the moment of exit.
        StartCoroutine(Run());
    }
    IEnumerator Run()
    {
        yield return StartCoroutine(pTween.To(duration, t => {
            // With the default colours, t = 0.5 gives (0.6, 0.6, 0.6, 0.5).
            r = Mathf.Lerp(startColor.r, targetColor.r, t);
            g = Mathf.Lerp(startColor.g, targetColor.g, t);
            b = Mathf.Lerp(startColor.b, targetColor.b, t);
            a = Mathf.Lerp(startColor.a, targetColor.a, t);
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(r, g, b, a);
            }
        }));
    }
}
