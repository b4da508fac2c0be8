/// <summary>
/// Ten unlockable features, from candleStick at zero to psychic at nine.
/// </summary>
public enum TechUnlockType
{
  candleStick,
  movingAverageIndicator,
  rsi,
  stopLoss,
  takeProfit,
  shorting,
  curves,
  paperboy,
  spy,
  psychic
}
