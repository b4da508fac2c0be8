/*
 * Declares a price influencer. OpenMarket and CloseMarket pass it the opening and closing prices.
 * UpdatePrice adjusts a PriceInfo against the opening price. LocalMax and LocalMin return a time
 * within a window for a stock.
 */
using System;
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;

namespace dk.Taltalio.Welteza.MarketSimulator.Influencer
{
  public interface IInfluencer
  {
    void OpenMarket (DateTime dateToday, Dictionary<StockTableData, float> allStockOpeningPrices);
    void CloseMarket (DateTime dateToday, Dictionary<string, float> closingPrices);

    PriceInfo UpdatePrice (PriceInfo price, float openingPrice);

    DateTime LocalMax (string stockID, DateTime from, DateTime to, DateTime currentMax, float openingPrice);
    DateTime LocalMin (string stockID, DateTime from, DateTime to, DateTime currentMin, float openingPrice);
  }
}
