/// <summary>
/// This file defines the order of enums sent over network, so please do not
/// change order of the enums. If you need new type, add to the bottom.
/// The version 1 of the Deserializer relies on this.
/// </summary>

namespace dk.Taltalio.Welteza.MarketSimulator
{
  /// <summary>
  /// Values are sent by position; add new markets only after challenge.
  /// </summary>
  public enum EMarketType
  {
    USA1920,
    challenge
  }
}
