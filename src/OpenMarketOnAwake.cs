/*
 * Opens the market when the object carrying this component awakes.
 */
using UnityEngine;

public class OpenMarketOnAwake : MonoBehaviour {

	void Awake()
	{
		LittleTradersGame.Instance.OpenMarket();
	}
}
