/*
 * Finishes one named tutorial when its State is entered, on the condition that a second,
 * separately named tutorial has not been taken.
 */
using UnityEngine;

namespace MStates
{
    public class EnterFinishTutorial : MonoBehaviour
    {
        [SerializeField] private string tutorialToFinish;
        [SerializeField] private string tutorialToCheckFor;

        private void Awake()
        {
            State state = GetComponent<State>();
            state.OnEnter += OnEnter;
        }

        private void OnEnter()
        {
            // The checked tutorial and the finished one are separate fields; they may name the
            // same tutorial or different ones.
            if (!TutorialController.Instance.HasTutorialBeenTaken(tutorialToCheckFor))
            {
                TutorialController.Instance.FinishTutorial(tutorialToFinish);
            }
        }
    }
}
