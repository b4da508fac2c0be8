/*
 * Challenge market whose database name is the session's challenge scenario ID. When opened, it
 * first replays every earlier day since the matching battle began, then opens today. Each replayed
 * day sets opening prices, notifies all influencers and closes the market, but only when the price
 * builder returns a dictionary rather than null. Today's prices are then built without the skip
 * rule, handed to the influencers, and the market is flagged open. The finalizer disconnects both
 * database connectors.
 */
using StockTableData = dk.Taltalio.Welteza.DB.StockTableData;
using PriceTableData = dk.Taltalio.Welteza.DB.PriceTableData;
using System.Collections.Generic;
using System;
using UnityEngine;
using IInfluencer = dk.Taltalio.Welteza.MarketSimulator.Influencer.IInfluencer;
using BasicInfluencer = dk.Taltalio.Welteza.MarketSimulator.Influencer.BasicInfluencer;
using EInfluencerType = dk.Taltalio.Welteza.MarketSimulator.Influencer.EInfluencerType;

namespace dk.Taltalio.Welteza.MarketSimulator
{
    /// <summary>
    /// Class for instantiating the challenge market
    /// </summary>
    public class MarketChallenge : AMarket
    {
        public MarketChallenge(int dayLengthH, string sessionID) : base(dayLengthH, sessionID)
        {
        }

        ~MarketChallenge()
        {
            dbConnectorScenario.Disconnect();
            dbConnectorMarket.Disconnect();
        }

        public override string GetDBName()
        {
            return SessionData.challengeScenarioID;
        }

        public override void OpenMarket(DateTime dateToday, float positiveTrendingProbability, List<StockTableData> stockAffectedByTrending)
        {
            if (debug) Debug.Log("Opening challenge market! Today is : " + dateToday);

            // A second call while the market is open only logs a warning and leaves all state
            // unchanged.
            if (isOpen)
            {
                Debug.LogWarning("Market " + GetDBName() + " is already opened!");
                return;
            }

            DateTime start = DateTime.Now;

            // The last opening time and a copy of the current opening prices are saved here,
            // because the replay loop below overwrites both openTime and allStockOpeningPrices.
            previousOpenTime = openTime;
            previousStockOpeningPrices = new Dictionary<StockTableData, float>(allStockOpeningPrices);

            TradiBattleResponseData tradiBattle = TradiBattlesController.Instance.TradiBattleResponseDatas.Find(x => x.Seed == sessionID);
            // The battle whose Seed equals this session ID supplies the start date. The count is
            // the whole days since then, truncated, plus one, so a battle started 3.5 days ago
            // gives 4.
            int amountOfDaysSinceTradiBattleStarted = (int)(dateToday - tradiBattle.Date).TotalDays + 1;

            // Replays run oldest first: with a count of 4 the loop visits today minus 4, 3, 2 and
            // 1, and never today itself.
            for (int i = amountOfDaysSinceTradiBattleStarted; i > 0; i--)
            {
                OpenMarketForPreviousDay(dateToday.AddDays(-i), positiveTrendingProbability, stockAffectedByTrending);
            }
            openTime = dateToday;

            // Passing false means today's prices are always built, even for stocks that already
            // carry a positive target price.
            allStockOpeningPrices = TrySetStockPricesForTheDay(dateToday, positiveTrendingProbability, stockAffectedByTrending, false);

            foreach (IInfluencer influencer in influencers.Values)
            {
                influencer.OpenMarket(dateToday, allStockOpeningPrices);
            }

            isOpen = true;

            if (debug) Debug.Log("Opening market took " + DateTime.Now.Subtract(start).TotalSeconds + " seconds");
        }

        private void OpenMarketForPreviousDay(DateTime date, float positiveTrendingProbability, List<StockTableData> stockAffectedByTrending)
        {
            // The replayed day is flagged open at its own time before influencers run; CloseMarket
            // is only reached when prices come back.
            isOpen = true;
            openTime = date;
            allStockOpeningPrices = TrySetStockPricesForTheDay(date, positiveTrendingProbability, stockAffectedByTrending, true);
            if (allStockOpeningPrices != null)
            {
                foreach (IInfluencer influencer in influencers.Values)
                {
                    influencer.OpenMarket(date, allStockOpeningPrices);
                }
                CloseMarket();
            }
        }

        /// <summary>
        /// Builds one opening price for each stock in allStocks. A positive opening price from the
        /// day's key points wins; otherwise the stock's default price is used.
        /// </summary>
        private Dictionary<StockTableData, float> TrySetStockPricesForTheDay(DateTime date, float positiveTrendingProbability, List<StockTableData> stockAffectedByTrending, bool setPriceOnlyIfNotExisting)
        {
            Dictionary<StockTableData, float> res = new Dictionary<StockTableData, float>();

            List<PriceTableData> priceKeyPoints = ParsePriceKeyPointsFromDB(date);

            foreach (var stock in allStocks)
            {
                PriceTableData keyPriceData = priceKeyPoints.Find(x => x.stockID == stock.id);

                if (keyPriceData != null && keyPriceData.openingPrice > 0f)
                {
                    // In replay mode, any stock with both a positive opening and a positive target
                    // price makes the whole day return null. OpenMarketForPreviousDay then skips
                    // the influencers and CloseMarket for that day, although isOpen and openTime
                    // were already set.
                    if (setPriceOnlyIfNotExisting && keyPriceData.targetPrice > 0f)
                    {
                        return null;
                    }
                    res.Add(stock, keyPriceData.openingPrice);
                }
                else
                {
                    res.Add(stock, stock.defaultPrice);
                }
            }

            // Only a registered basic influencer receives the finished dictionary along with the
            // trending inputs. Without one, res holds only key-point or default prices.
            if (influencers.ContainsKey(EInfluencerType.basic))
            {
                ((BasicInfluencer)influencers[EInfluencerType.basic]).SetStockPricesForTheDay(date, positiveTrendingProbability, stockAffectedByTrending, res);
            }
            return res;
        }
    }

}
