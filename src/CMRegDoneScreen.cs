/*
 * Shows the chosen avatar's head at badgeHeadPivot with a very happy emotion on Enter; Exit only
 * deactivates it, and OK closes the screens controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMRegDoneScreen : CMScreen
{
	[SerializeField] private RectTransform badgeHeadPivot = default;

	private TradeGameMissionSelection.BadgeHead badgeHead = default;

	protected override void Enter()
	{
		badgeHead = AvatarHeadsController.Instance.Get(UserDataController.Instance.Data.AvatarIndex, badgeHeadPivot, Emotion.VeryHappy);
	}

	protected override void Exit()
	{
		badgeHead.gameObject.SetActive(false);
	}

	public void InputOK()
	{
		Debug.Log("OK!");
		
		CMScreensController.Instance.Exit();
	}
}
