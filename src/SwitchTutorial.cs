/*
 * Go finishes one tutorial and enters another only when the target tutorial is untaken and its
 * required tutorial has been taken; otherwise it does nothing.
 */
using UnityEngine;

public class SwitchTutorial : MonoBehaviour
{
	[SerializeField] string tutorialToFinish;
	[SerializeField] string tutorialToEnter;
	[SerializeField] string tutorialRequiredToEnter;

	public void Go()
	{
		if(!TutorialController.Instance.HasTutorialBeenTaken(tutorialToEnter) && TutorialController.Instance.HasTutorialBeenTaken(tutorialRequiredToEnter))
		{
			TutorialController.Instance.FinishTutorial(tutorialToFinish);
			TutorialController.Instance.EnterTutorialIfNotAlreadyTaken(tutorialToEnter);
		}
	}
}
