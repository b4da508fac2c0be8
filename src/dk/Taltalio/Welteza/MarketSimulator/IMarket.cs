/*
 * Declares a stock market contract with several groups of calls. News events are raised either for
 * a single stock or for a group. Buying and selling each have separate player and NPC calls.
 * OpenMarket takes the day, a positive trending probability and the stocks that trending affects.
 * Price queries take a stock, a time or time range, a step length in minutes and a list of
 * TechUnlockType values. GetIsOpen reports whether the market is open.
 */
using System;
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;

namespace dk.Taltalio.Welteza.MarketSimulator
{
  public interface IMarket
  {
    string GetDBName ();
    void RaiseNewsEvent (string type, string headline, string stockID, float lengthH, int volume, DateTime timePoint, DateTime timeNow);
    void RaiseNewsEventForGroup (string type, string headline, string groupID, float lengthH, int volume, DateTime timePoint, DateTime timeNow);
    void PlayerBuyStocks (string stockID, int volume, DateTime timePoint);
    void NPCBuyStocks (string stockID, int volume, DateTime timePoint);
    void PlayerSellStocks (string stockID, int volume, DateTime timePoint);
    void NPCSellStocks (string stockID, int volume, DateTime timePoint);
    void OpenMarket (DateTime dateToday, float positiveTrendingProbability, List<StockTableData> stockAffectedByTrending);
    void CloseMarket ();
    PriceInfo GetStockPrice (string stockID, DateTime from, float stepLengthMin, List<TechUnlockType> unlocks);
    List<PriceInfo> GetStockPrices (string stockID, DateTime from, DateTime to, float stepLengthMin, List<TechUnlockType> unlocks);
    bool GetIsOpen ();
    float LastKnownOpeningPrice (string stockID);
  }
}
