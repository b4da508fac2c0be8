using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
	/// <summary>
	/// All responses inherits fro this class. This class has a static function to help you
	/// select the correct response class
	/// </summary>
	public abstract class AResponse
	{
		/// <summary>
		/// Runs from the base constructor, before any field initializers of the subclass body run
		/// their constructor code; fields with initializers are already set, but constructor logic
		/// in the subclass is not.
		/// </summary>
		protected abstract void InterpretWWW(WWW www);

		protected AResponse(WWW www)
		{
			InterpretWWW(www);
		}

		/// <summary>
		/// Picks the response class by request kind; kinds without a case, such as start, yield
		/// null, so callers must not cast or dereference that result.
		/// </summary>
		public static AResponse FormatResponse(WWW www, ERequestDataType request)
		{
			switch(request)
			{
				case ERequestDataType.register:
					return new RegisterResponse(www);
				case ERequestDataType.auth:
					return new AuthResponse(www);
				case ERequestDataType.mission:
					return new MissionResponse(www);
				case ERequestDataType.reward:
					return new RewardResponse(www);
				case ERequestDataType.score:
					return new ScoreResponse(www);
				default:
					return null;
			}
		}
	}
}
