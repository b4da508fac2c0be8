/*
 * Builds a row of coins cloned from a template and switches them on or off by index.
 */
using UnityEngine;
using System.Collections.Generic;
using Evvotia_Utilities;

public class CoinRowO : MonoBehaviour
{
		[SerializeField]
		private GameObject coin;

		private List<GameObject> coins = new List<GameObject> ();

		private int coinSpacing = 18;

	
		public void Initialize (int maxAmount)
		{
				int first = coins.Count;
				// Indices continue from the current count, so repeated calls extend the row.
				// Initialize(3) puts coins at template x plus 0, 18 and 36, and a later
				// Initialize(2) adds 54 and 72.
				for (int x = first; x < first + maxAmount; x++) {
						coins.Add (Instantiate (coin));
						coins [x].transform.SetParent (transform);
						coins [x].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (
			           coin.GetComponent<RectTransform> ().anchoredPosition.x + x * coinSpacing, coin.GetComponent<RectTransform> ().anchoredPosition.y);
						// SetParent keeps world transforms by default, so the scale is reset to
						// one under the new parent.
						coins [x].transform.localScale = Vector3.one;
				}
		}
		
		public void TurnOn (int index)
		{
				coins [index].SetActive (true);
		}
		
		public void TurnAllOff ()
		{
				foreach (GameObject oneCoin in coins) {
						oneCoin.SetActive (false);
				}
		}
}
