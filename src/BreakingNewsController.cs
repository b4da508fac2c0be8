/*
 * Shows a breaking-news headline when one of today's session news events comes due, then hides it
 * a few updates later. Each TradingSessionUIUpdate call looks for an event whose raise time equals
 * the current game time. If the tech for that event's source is unlocked, breakingNewsShower shows
 * it with that source's animation. The call then counts down the updates until the headline is
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LittleTradersMain;
using UnityEngine.Events;

public class BreakingNewsController : MonoBehaviour
{
	
		[SerializeField]
		private BreakingNewsShower breakingNewsShower;
		private int currentUpdatesLeft;
		private bool showing;

		[SerializeField]
		private ImageAnimation.Sequence paperboySequence;

		[SerializeField]
		private ImageAnimation.Sequence psychicSequence;

		[SerializeField]
		private ImageAnimation.Sequence spySequence;

		private int visibleDurationInUpdates = 3;

	
		/// <summary>
		/// The shower object must be active because Hide and Show start coroutines on it.
		/// </summary>
		private void Awake ()
		{
				breakingNewsShower.gameObject.SetActive (true);
		}

		public void TradingSessionUIUpdate ()
		{
				List<ANewsEvent> dayNews = MarketController.Instance.DayNews (UserDataController.Instance.Data.SessionID);
		
				foreach (ANewsEvent breakingNewsEvent in dayNews) {
						// Only the first due event per call is taken, because showing turns true
						// inside the loop and later due events in the same call are skipped.
						if (breakingNewsEvent.RaiseTime == TimeController.Instance.CurrentGameWorldTime && showing == false) {
								switch (breakingNewsEvent.NewsSourceType) {
								case NewsSourceType.Paperboy:
										if (UserDataController.Instance.Data.TechUnlockIDs.Contains ((int)TechUnlockType.paperboy)) {
												breakingNewsShower.Show (breakingNewsEvent.Text, paperboySequence);
										}
										break;
								case NewsSourceType.Psychic:
										if (UserDataController.Instance.Data.TechUnlockIDs.Contains ((int)TechUnlockType.psychic)) {
											breakingNewsShower.Show (breakingNewsEvent.Text, psychicSequence);
										}
					
					
										break;
								case NewsSourceType.Spy:
										if (UserDataController.Instance.Data.TechUnlockIDs.Contains ((int)TechUnlockType.spy)) {
												breakingNewsShower.Show (breakingNewsEvent.Text, spySequence);
										}
										break;
								}
						

								// The counter and flag are set even when the source's tech is
								// locked and nothing was shown.
								currentUpdatesLeft = visibleDurationInUpdates;
								

								showing = true;
						
						}
				}
		
				if (currentUpdatesLeft == 0) {
						breakingNewsShower.gameObject.SetActive (true);
						breakingNewsShower.Hide ();
						showing = false;
				}
		
				// Trace: the show call sets 3 and this line drops it to 2; the next calls see 2,
				// then 1, and the third later call sees 0 and hides. The counter then goes below
				// zero, so the hide branch does not run again until the next show.
				currentUpdatesLeft -= 1;
		}
}
