/// <summary>
/// This file defines the order of enums sent over network, so please do not
/// change order of the enums. If you need new type, add to the bottom.
/// The version 1 of the Deserializer relies on this.
/// </summary>

  public enum TradingMode
  {
	/// <summary>
	/// The goal stage precedes the bonus stage; positions are sent, so append only.
	/// </summary>
	ReachingGoal,
	GoalReached,
	ReachingBonus,
	BonusReached
  }
