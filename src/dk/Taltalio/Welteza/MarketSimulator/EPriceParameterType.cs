/*
 * Six price parameters, from closingPrice at zero to rsi at five.
 */
namespace dk.Taltalio.Welteza.MarketSimulator
{
  public enum EPriceParameterType
  {
    closingPrice,
    openingPrice,
    maxPrice,
    minPrice,
    movingAveragePrice,
    rsi,
  }
}
