/*
 * Runs a timed colour fade over UI images as a step of a state chain and moves forward once the
 * fade completes. Enter raises the enter event and then either starts Run as a coroutine or, when
 * the GameObject is inactive, snaps all images to targetColor and moves forward at once. Run
 * interpolates startColor to targetColor with pTween over duration and then calls SwitchForward.
 * Exit raises the exit event and stops any fade still in progress, so a chain that leaves early
 * never gets the late SwitchForward.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MStates
{
    public class FadeColor : ChainState
    {
        [SerializeField] private Image[] images;
        [SerializeField] private float duration = 0.4f;
        [SerializeField] private Color startColor = new Color(0.2f, 0.2f, 0.2f, 0.0f);
        [SerializeField] private Color targetColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        /// <summary>
        /// Never reset to null, so after the first started run every later Exit calls
        /// StopAllCoroutines.
        /// </summary>
        private IEnumerator runCoroutine;

        private float r;
        private float g;
        private float b;
        private float a;

        private void Awake()
        {
            // Only logs the empty case; the rest of the class still runs with no images.
            if (images.Length == 0)
            {
                Debug.LogError("No images on FadeColor: " + transform.parent.parent.name);
            }
        }

        public override void Enter()
        {
            RaiseOnEnter();

            // An inactive GameObject cannot run coroutines, so the fade is skipped and its end
            // state is applied directly.
            if (!gameObject.activeInHierarchy)
            {
                for (int i = 0; i < images.Length; i++)
                {
                    images[i].color = targetColor;
                }

                // Moves forward in the same Enter call, mirroring what Run does after a finished
                // fade.
                SwitchForward();

                return;
            }

            // The enumerator is kept so Exit knows a run was started.
            runCoroutine = Run();

            StartCoroutine(runCoroutine);
        }

        private IEnumerator Run()
        {
            // Each step writes the same colour to every image; with the default colours, t = 0.5
            // gives (0.6, 0.6, 0.6, 0.5).
            yield return StartCoroutine(pTween.To(
                duration,
                t => {
                    r = Mathf.Lerp(startColor.r, targetColor.r, t);
                    g = Mathf.Lerp(startColor.g, targetColor.g, t);
                    b = Mathf.Lerp(startColor.b, targetColor.b, t);
                    a = Mathf.Lerp(startColor.a, targetColor.a, t);

                    for (int i = 0; i < images.Length; i++)
                    {
                        images[i].color = new Color(r, g, b, a);
                    }
                }
            ));

            // Reached only when the tween has run to its end; a stopped run never gets here.
            SwitchForward();
        }

        public override void Exit()
        {
            RaiseOnExit();

            // Exiting mid-fade stops the run and its tween, leaving the images at whatever colour the
            // last tween step set.
            if (runCoroutine != null)
            {
                StopAllCoroutines();
            }
        }
    }
}
