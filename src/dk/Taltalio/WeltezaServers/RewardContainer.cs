/*
 * Holds one mission id and status pair read from a reward reply.
 */
namespace dk.Taltalio.WeltezaServers
{
	/// <summary>
	/// Reward response class
	/// </summary>
	public class RewardContainer
	{
		public string missionID;
		public string missionStatus;
	
		public RewardContainer(){ }

		/// <summary>
		/// Labels and values are joined with no separator between them.
		/// </summary>
		public override string ToString()
		{
			var s = string.Empty;
			s += "Reward mission id: ";
			s += missionID;
			s += "Reward mission status: ";
			s += missionStatus;
			return s;
		}
	}
}
