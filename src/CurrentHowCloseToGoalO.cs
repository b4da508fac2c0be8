/*
 * Shows how far the balance is below a goal set by SetGoal, or a success message once the goal is
 * reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentHowCloseToGoalO : MonoBehaviour
{

	[SerializeField]
	private string defaultUIId;

	[SerializeField]
	private string successUIId;
	
	[SerializeField]
	private Text text;

	private float goal;

	public void SetGoal (float goal)
	{
		this.goal = goal;
	}

	public void UpdateOutput (float currentBalance)
	{
		if (currentBalance < goal) {
			// Replaces [A] with the shortfall, so goal 100 and balance 62.5 give "$ 37.50!". A
			// balance equal to the goal takes the success branch.
			text.text = UITextContainer.Instance.GetUIText (defaultUIId).Replace ("[A]", "$ " + Mathf.Abs (currentBalance - goal).ToString ("n2") + "!");
			text.color = ColorScheme.Instance.Loss;
		} else {
			text.text = UITextContainer.Instance.GetUIText (successUIId);
			text.color = ColorScheme.Instance.Profit;
		}
	}
}
