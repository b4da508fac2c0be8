/*
 * Singleton that changes the player's office-world dollar balance in the user data and then
 * refreshes its display.
 */
using UnityEngine;

public class OfficeWorldDollarsController : MonoBehaviour
{
	[SerializeField]
	private CurrentOfficeWorldDollarsO currentOfficeWorldDollarsO;

	public static OfficeWorldDollarsController Instance { get; private set; }

    private void Awake()
    {
		Instance = this;
    }

	public void AddToOfficeWorldDollars(int amount, bool animateUI)
	{
		UserDataController.Instance.Data.OfficeWorldDollars += amount;
		// Only gains raise net worth. For example, adding +50 and then -20 leaves the balance up
		// by 30 and net worth up by 50.
		if (amount > 0)
			UserDataController.Instance.Data.OfficeWorldDollarsNetWorth += amount;
		currentOfficeWorldDollarsO.Refresh(animateUI);
	}
	public void AddToOfficeWorldDollars(int amount)
	{
		AddToOfficeWorldDollars(amount, true);
	}

	public void Refresh(bool animateUI)
	{
		currentOfficeWorldDollarsO.Refresh(animateUI);
	}



}
