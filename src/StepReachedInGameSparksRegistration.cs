/// <summary>
/// This file defines the order of enums sent over network, so please do not
/// change order of the enums. If you need new type, add to the bottom.
/// The version 1 of the Deserializer relies on this.
/// </summary>

public enum StepReachedInGameSparksRegistration
{
	/// <summary>
	/// Steps follow sign-up order, and positions are sent over the network, so append only.
	/// </summary>
	NotStartedYet,
	UserNameAndPasswordRegistred,
	WaitingForEmailConfirmation,
	EmailConfirmedUserHaveNotGotRewardYet,
	RegisteredHaveNotSeenMainUIYet,
	Registered,
	NotRegisteredAndPlayedWithoutTutorial
}
