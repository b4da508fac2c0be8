/*
 * Adds the serialized dollar amount to the office dollars controller in Awake.
 */
using UnityEngine;

public class MoneyAddedOnAwake : MonoBehaviour
{
	[SerializeField] int dollarsToAdd;

	void Awake()
	{
		OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(dollarsToAdd, true);
	}
}
