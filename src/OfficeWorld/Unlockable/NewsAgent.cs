using System;
using MStates;
using UnityEngine;
using UnityEngine.UI;

namespace OfficeWorld.Unlockable
{
	/// <summary>
	/// Reports news of its own source type and follows analyst arrival and departure.
	/// </summary>
	public class NewsAgent : AUnlockable
	{
		[SerializeField]
		private NewsSourceType newsSourceType;

		[SerializeField]
		private StateSwitcher stateSwitcher;
		[SerializeField]
		private State turnOn;
		[SerializeField]
		private State turnOff;
		[SerializeField]
		private State alert;

		[SerializeField]
		private Text newsText;

		public override void Initialize(bool unlocked, Floor floor)
		{
			if (unlocked)
			{
				Unlock(false);
			}
			else
			{
				// off by default
				gameObject.SetActive(false);
			}
			
		}

		public override void Unlock(bool showUnlockAnimation)
		{
			// we're subscribing to the event that triggers
			// once the day updates to a new market day
			TimeUpdater.Instance.OnTimeUpdate += OnTimeUpdate;

			LittleTradersGame.Instance.OnAnalystsArrive += TurnOn;
			LittleTradersGame.Instance.OnAnalystsLeave += TurnOff;

			// Without the unlock animation, the state stays unchanged until the next analyst event
			// or news alert.
			if (showUnlockAnimation)
			{
				TurnOn();
			}
		}


		/// <summary>
		/// Shows only the first event of today's news matching both this exact time and this
		/// source.
		/// </summary>
		private void OnTimeUpdate(DateTime dateTime)
		{
			// find the approriate events
			ANewsEvent newsEvent = MarketController.Instance.DayNews(UserDataController.Instance.Data.SessionID).Find((ANewsEvent n) => n.RaiseTime == dateTime && n.NewsSourceType == newsSourceType);

			// was there a event with the matching time
			if (newsEvent != null)
			{
				newsText.text = newsEvent.Text;
				Alert();
			}
		}



		private void Alert()
		{
			stateSwitcher.SetState(alert);
		}
		private void TurnOn()
		{
			stateSwitcher.SetState(turnOn);
		}
		public void TurnOff()
		{
			stateSwitcher.SetState(turnOff);
		}
	}
}
