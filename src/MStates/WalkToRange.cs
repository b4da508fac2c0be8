/*
 * A ChainState that walks rectTransformToMove to a random x inside targetRange one unit at a time,
 * playing sequence and turning mirroring to face each step. Enter starts the Run coroutine, which
 * switches forward once the rounded x matches the target. Exit stops the coroutine, so leaving
 * early skips that forward switch. Code can adjust TargetRange and WalkStepDuration before entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MStates;

namespace MStates
{
    public class WalkToRange : ChainState
    {
        [SerializeField]
        private ImageAnimation.Sequence sequence;
        [SerializeField]
        private ImageAnimation.Player player;

        [SerializeField]
        private RectTransform rectTransformToMove;
        [SerializeField]
        private RectTransform targetRange;
        [SerializeField]
        private float walkStepDuration = 0.04f;
        [SerializeField]
        private ImageAnimation.Mirroring mirroring;

        public RectTransform TargetRange { set { targetRange = value; } }
        public float WalkStepDuration { set { walkStepDuration = value; } }


        private IEnumerator runCoroutine;

        public override void Enter()
        {
            RaiseOnEnter();
            // A coroutine cannot be started on an inactive GameObject, so the walk is skipped and
            // the chain moves on at once.
            if (!gameObject.activeInHierarchy)
            {
                SwitchForward();
                return;
            }
            runCoroutine = Run();
            StartCoroutine(runCoroutine);
        }

        private IEnumerator Run()
        {
            player.Play(sequence);
            // The rect's xMin and xMax are relative to its pivot, so they are shifted by the
            // range's anchored x to give the span the random x is picked from.
            Vector2 targetPosition = new Vector2(Random.Range(targetRange.anchoredPosition.x + targetRange.rect.xMin, targetRange.anchoredPosition.x + targetRange.rect.xMax), targetRange.anchoredPosition.y);
            // The walk changes only x and keeps rectTransformToMove's own y.
            while (Mathf.RoundToInt(rectTransformToMove.anchoredPosition.x) != Mathf.RoundToInt(targetPosition.x))
            {
                if(Mathf.RoundToInt(rectTransformToMove.anchoredPosition.x) < Mathf.RoundToInt(targetPosition.x))
                {
                    // Rounding keeps x on whole units. For example, starting at 10.4 towards a
                    // target of 13.7 (rounded to 14), x goes 11, 12, 13, 14, and then the loop
                    // ends.
                    rectTransformToMove.anchoredPosition = new Vector2(Mathf.RoundToInt(rectTransformToMove.anchoredPosition.x + 1), rectTransformToMove.anchoredPosition.y);
                    mirroring.SetMirroring(Direction.Right);
                }
                else
                {
                    rectTransformToMove.anchoredPosition = new Vector2(Mathf.RoundToInt(rectTransformToMove.anchoredPosition.x - 1), rectTransformToMove.anchoredPosition.y);
                    mirroring.SetMirroring(Direction.Left);
                }
                // Each step waits walkStepDuration seconds, so a four-unit walk at 0.04 takes
                // about 0.16 seconds.
                yield return new WaitForSeconds(walkStepDuration);
            }
            // Waits one more frame before moving on to the next state.
            yield return null;
            SwitchForward();
        }

        public override void Exit()
        {
            RaiseOnExit();
            // runCoroutine is null if Enter never started a walk, for example when the GameObject
            // was inactive.
            if (runCoroutine != null)
                StopCoroutine(runCoroutine);
        }
    }
}
