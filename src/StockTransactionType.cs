/// <summary>
/// This file defines the order of enums sent over network, so please do not
/// change order of the enums. If you need new type, add to the bottom.
/// The version 1 of the Deserializer relies on this.
/// </summary>

  public enum StockTransactionType
  {
    /// <summary>
    /// Wire values follow position; add new kinds after ShortSell only.
    /// </summary>
    LongBuy,
    LongSell,
    ShortBuy,
    ShortSell,
  }
