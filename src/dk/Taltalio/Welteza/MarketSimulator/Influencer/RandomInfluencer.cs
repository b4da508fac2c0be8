/*
 * Adds a small sine-shaped fluctuation to every stock's price. OpenMarket gives each stock day
 * data holding one SinFunction. UpdatePrice, LocalMax and LocalMin first pick day data matching
 * the requested time: the stored entry, the cached last-built day or a newly built one. They then
 * call GetPrice, which reseeds the random generator from session, stock and sample time to draw
 * the sine's a and b, so a repeated time draws from an identically seeded generator. OpenMarket
 * must run first; otherwise these calls log an error and change nothing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using dk.Taltalio.Welteza.MarketSimulator.Function;
using dk.Taltalio.Welteza.DB;
namespace dk.Taltalio.Welteza.MarketSimulator.Influencer
{
    public class RandomInfluencer : AInfluencer, IInfluencer
    {
        public RandomInfluencer(IDBConnector dbConnectorScenario, IDBConnector dbConnectorMarket, int dayLengthH, string sessionID) 
            : base(dbConnectorScenario, dbConnectorMarket, dayLengthH, sessionID)
        {

        }

        /// <summary>
        /// Same per-stock rebuild as in NewsInfluencer, but here the day data holds no news, only a
        /// fresh sine function.
        /// </summary>
        public void OpenMarket(System.DateTime dateToday, Dictionary<StockTableData, float> allStockOpeningPrices)
        {
            foreach (StockTableData stock in allStockOpeningPrices.Keys)
            {
                if (dayPriceInfo.ContainsKey(stock.id))
                {
                    dayPriceInfo[stock.id] = DecideDayPriceInfo(dateToday, stock.id, allStockOpeningPrices[stock]);
                }
                else
                {
                    dayPriceInfo.Add(stock.id, DecideDayPriceInfo(dateToday, stock.id, allStockOpeningPrices[stock]));
                }
            }
        }

        public void CloseMarket(System.DateTime dateToday, Dictionary<string, float> closingPrices)
        {
            // After this, every UpdatePrice, LocalMax and LocalMin call logs an error until
            // OpenMarket runs again.
            dayPriceInfo.Clear();
        }

        public PriceInfo UpdatePrice(PriceInfo price, float openingPrice)
        {
            if (dayPriceInfo.ContainsKey(price.stockID))
            {

                DayPriceInfo currentData = dayPriceInfo[price.stockID];
                // A time outside the stored day's open-to-close window needs day data for another
                // date.
                if (price.from < currentData.marketOpen || price.from > currentData.marketOpen.AddHours(dayLengthH))
                {
                    // faster method to check if the same date
                    if (lastStockID == price.stockID && price.from >= lastDayPriceInfo.marketOpen && price.from <= lastDayPriceInfo.marketOpen.AddHours(dayLengthH))
                    {
                        if (debug)
                        {
                            Debug.Log("[RANDOM INFLUENCER] Use previous " + (lastStockID != price.stockID) + " " + (price.from < lastDayPriceInfo.marketOpen) + " " + (price.from > lastDayPriceInfo.marketOpen.AddHours(dayLengthH)));
                        }
                        currentData = lastDayPriceInfo;
                    }
                    else
                    {
                        if (debug)
                        {
                            Debug.Log("[RANDOM INFLUENCER] Get previous or next " + GetDayStart(currentData.marketOpen, price.from));
                        }
                        // Built for the date GetDayStart returns; it is not put into dayPriceInfo,
                        // but DecideDayPriceInfo caches it as the last day, so later calls for
                        // that date and stock take the branch above.
                        currentData = DecideDayPriceInfo(GetDayStart(currentData.marketOpen, price.from), price.stockID, openingPrice);
                    }
                }

                // StepLength can be 0 if simulation speed is set to a point where one simulation update happens very very quickly.
                // To avoid constant oscilations the price is not updated within initial 5 minutes and before final 5 minutes
                if (price.from > currentData.marketOpen.AddMinutes(5))
                {
                    if (price.from < currentData.marketOpen.AddHours(dayLengthH).AddMinutes(-5))
                    {
                        DateTime closingTime = price.from.AddMinutes(price.stepLengthMin);
                        // GetPrice adds to the existing opening and closing values, so both keys
                        // must already be present in price.parameterValues.
                        price = GetPrice(currentData, openingPrice, price, closingTime);
                    }
                }
            }
            else
            {
                Debug.LogError("[RANDOM INFLUENCER] Can not update price, day price info for stock " + price.stockID + " does not exist. Please check that market has been opened.");
            }

            return price;
        }

        /// <summary>
        /// Samples the opening-side offset once per minute from from to to, both included, and
        /// returns the minute with the highest value, earliest on ties; 10:00 to 10:03 gives i =
        /// 0..3, four samples. Without day data, currentMax is returned unchanged.
        /// </summary>
        public System.DateTime LocalMax(string stockID, DateTime from, DateTime to, DateTime currentMax, float openingPrice)
        {
            float max = 0f;
            float value = 0f;

            if (dayPriceInfo.ContainsKey(stockID))
            {
                DayPriceInfo info = dayPriceInfo[stockID];
                // Same day selection as UpdatePrice, based on from only; a window running into
                // another day still uses this day's data.
                if (from < info.marketOpen || from > info.marketOpen.AddHours(dayLengthH))
                {
                    // faster method to check if the same date
                    if (lastStockID == stockID && from >= lastDayPriceInfo.marketOpen && from <= lastDayPriceInfo.marketOpen.AddHours(dayLengthH))
                    {
                        if (debug)
                        {
                            Debug.Log("[RANDOM INFLUENCER] Use previous " + (lastStockID != stockID) + " " + (from < lastDayPriceInfo.marketOpen) + " " + (from > lastDayPriceInfo.marketOpen.AddHours(dayLengthH)));
                        }
                        info = lastDayPriceInfo;
                    }
                    else
                    {
                        if (debug)
                        {
                            Debug.Log("[RANDOM INFLUENCER] Get previous or next " + GetDayStart(info.marketOpen, from));
                        }
                        info = DecideDayPriceInfo(GetDayStart(info.marketOpen, from), stockID, openingPrice);
                    }
                }

                for (int i = 0; i <= (to - from).TotalMinutes; i++)
                {
                    PriceInfo price = new PriceInfo();
                    price.stockID = stockID;
                    price.from = from.AddMinutes(i);
                    
                    // Keys start at 0, so the sampled value is the fluctuation alone, not a price;
                    // passing from.AddMinutes(i) as the closing time makes both sides the same
                    // sample.
                    price.parameterValues.Add(EPriceParameterType.openingPrice, 0f);
                    price.parameterValues.Add(EPriceParameterType.closingPrice, 0f);
                    price = GetPrice(info, openingPrice, price, from.AddMinutes(i));
                    value = price.parameterValues[EPriceParameterType.openingPrice];
                    // The i == 0 test seeds max from the first sample, so negative-only windows
                    // still get a result.
                    if (value > max || i == 0)
                    {
                        max = value;
                        currentMax = from.AddMinutes(i);
                    }
                }

            }
            else
            {
                Debug.LogError("[RANDOM INFLUENCER] Can not get local max price, day price info for stock " + stockID + " does not exist. Please check that market has been opened.");
            }
            return currentMax;
        }

        /// <summary>
        /// Mirror of LocalMax: returns the minute with the lowest sampled offset, earliest on ties,
        /// or currentMin unchanged when there is no day data.
        /// </summary>
        public System.DateTime LocalMin(string stockID, DateTime from, DateTime to, DateTime currentMin, float openingPrice)
        {
            float min = 0f;
            float value = 0f;

            if (dayPriceInfo.ContainsKey(stockID))
            {
                DayPriceInfo info = dayPriceInfo[stockID];
                if (from < info.marketOpen || from > info.marketOpen.AddHours(dayLengthH))
                {

                    // faster method to check if the same date
                    if (lastStockID == stockID && from >= lastDayPriceInfo.marketOpen && from <= lastDayPriceInfo.marketOpen.AddHours(dayLengthH))
                    {
                        if (debug)
                        {
                            Debug.Log("[RANDOM INFLUENCER] Use previous " + (lastStockID != stockID) + " " + (from < lastDayPriceInfo.marketOpen) + " " + (from > lastDayPriceInfo.marketOpen.AddHours(dayLengthH)));
                        }
                        info = lastDayPriceInfo;
                    }
                    else
                    {
                        if (debug)
                        {
                            Debug.Log("[RANDOM INFLUENCER] Get previous or next " + GetDayStart(info.marketOpen, from));
                        }
                        info = DecideDayPriceInfo(GetDayStart(info.marketOpen, from), stockID, openingPrice);
                    }
                }

                for (int i = 0; i <= (to - from).TotalMinutes; i++)
                {
                    PriceInfo price = new PriceInfo();
                    price.stockID = stockID;
                    price.from = from.AddMinutes(i);

                    price.parameterValues.Add(EPriceParameterType.openingPrice, 0f);
                    price.parameterValues.Add(EPriceParameterType.closingPrice, 0f);
                    price = GetPrice(info, openingPrice, price, from.AddMinutes(i));
                    value = price.parameterValues[EPriceParameterType.openingPrice];
                    if (value < min || i == 0)
                    {
                        min = value;
                        currentMin = from.AddMinutes(i);
                    }
                }
            }
            else
            {
                Debug.LogError("[RANDOM INFLUENCER] Can not get local max price, day price info for stock " + stockID + " does not exist. Please check that market has been opened.");
            }

            return currentMin;
        }

        /// <summary>
        /// Builds one sine function starting at dateToday; a and b start at 1 and are overwritten
        /// by GetPrice for every sample. Caching the result as the last day lets repeated requests
        /// for an off-day time skip rebuilding.
        /// </summary>
        protected override DayPriceInfo DecideDayPriceInfo(DateTime dateToday, string stockID, float openingPrice)
        {
            DayPriceInfo info = new DayPriceInfo();
            info.marketOpen = dateToday;
            info.priceFunctions.Add(new SinFunction());

            info.priceFunctions[0].ToSinFunction().from = dateToday;

            info.priceFunctions[0].ToSinFunction().a = 1f;
            info.priceFunctions[0].ToSinFunction().b = 1f;

            lastDayPriceInfo = info;
            lastStockID = stockID;

            return info;
        }

        /// <summary>
        /// Offsets both sides of a step: the value at price.from goes to the opening price and the
        /// value at closingTime to the closing price, each as openingPrice * value / 100, e.g. 200
        /// * 1.5 / 100 = 3. It changes info's generator and the shared sine function, so the stored
        /// day data keeps the last sample's a and b.
        /// </summary>
        private PriceInfo GetPrice(DayPriceInfo info, float openingPrice, PriceInfo price, DateTime closingTime)
        {
            float value = 0f;
            // The amplitude range shrinks with price: Mathf.Lerp clamps the factor (openingPrice -
            // MinStockPrice) / MaxStockPrice to 0..1, which moves aRangeMax from AMRandomValue
            // toward AMinValue and aRangeMin toward AMinValue.
            float aRangeMax = Mathf.Lerp((float)MarketValues.AMRandomValue, MarketValues.AMinValue, (openingPrice - MarketValues.MinStockPrice) / MarketValues.MaxStockPrice);
            float aRangeMin = Mathf.Lerp(MarketValues.AMinValue + aRangeMax / 100f / 2f, MarketValues.AMinValue, (openingPrice - MarketValues.MinStockPrice) / MarketValues.MaxStockPrice);
            // The generator is reseeded from each sample's own time, so a step's opening sample
            // draws the same a and b as the previous step's closing sample at that time.
            info.randomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, price.stockID, price.from));
            info.priceFunctions[0].ToSinFunction().a = info.randomGenerator.Random(aRangeMin, aRangeMax);
            // b is BMinValue plus a generator draw divided by 100.
            info.priceFunctions[0].ToSinFunction().b = MarketValues.BMinValue + info.randomGenerator.Random(MarketValues.BMRandomValue) / 100f;
            value = info.priceFunctions[0].ToSinFunction().GetValueAt(price.from);
            price.parameterValues[EPriceParameterType.openingPrice] += openingPrice * value / 100f;

            info.randomGenerator = new CustomRandomGenerator(Util.ToLongValue(sessionID, price.stockID, closingTime));
            info.priceFunctions[0].ToSinFunction().a = info.randomGenerator.Random(aRangeMin, aRangeMax);
            info.priceFunctions[0].ToSinFunction().b = MarketValues.BMinValue + info.randomGenerator.Random(MarketValues.BMRandomValue) / 100f;
            value = info.priceFunctions[0].ToSinFunction().GetValueAt(closingTime);
            price.parameterValues[EPriceParameterType.closingPrice] += openingPrice * value / 100f;

            return price;
        }
    }
}
