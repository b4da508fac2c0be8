/*
 * Enters a named tutorial when its State is entered, but only if TutorialController reports it as
 * not yet taken.
 */
using UnityEngine;

namespace MStates
{
    public class EnterEnterTutorial : MonoBehaviour
    {
        [SerializeField] private string tutorialToEnter;

        private void Awake()
        {
            State state = GetComponent<State>();
            state.OnEnter += OnEnter;
        }

        private void OnEnter()
        {
            // A tutorial already taken is skipped here, so re-entering the State does not restart
            // it.
            if (!TutorialController.Instance.HasTutorialBeenTaken(tutorialToEnter))
            {
                TutorialController.Instance.EnterTutorialIfNotAlreadyTaken(tutorialToEnter);
            }
        }
    }
}
