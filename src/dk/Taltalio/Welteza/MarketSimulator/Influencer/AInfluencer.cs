/*
 * Resolves which price functions govern a stock at a time point or over a period, for subclasses
 * that build per-day function sets. Each stock keeps one DayPriceInfo in dayPriceInfo. A request
 * outside that day's opening-plus-dayLengthH window is served from lastDayPriceInfo when it is the
 * same stock and fits; otherwise it comes from DecideDayPriceInfo, which subclasses implement, for
 * the day start given by GetDayStart. The lookups then filter the chosen day's priceFunctions by
 * their inclusive from/to bounds, and an unknown stock is logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.MarketSimulator.Function;
using UnityEngine;

namespace dk.Taltalio.Welteza.MarketSimulator.Influencer
{
    public abstract class AInfluencer
    {
        /// <summary>
        /// One trading day's state for a stock: the opening moment that anchors the day's window, a
        /// random generator kept with the day, and the functions covering spans of it.
        /// </summary>
        protected class DayPriceInfo
        {
            public DateTime marketOpen;
            public CustomRandomGenerator randomGenerator;

            public List<AFunction> priceFunctions = new List<AFunction>();
        }
        
        /// <summary>
        /// Current day per stock ID. A stock missing here counts as unknown in every lookup, and
        /// GetDayPriceInfo indexes it directly, so it is only called after a ContainsKey check.
        /// </summary>
        protected Dictionary<string, DayPriceInfo> dayPriceInfo = new Dictionary<string, DayPriceInfo>();
        
        protected IDBConnector dbConnectorScenario;
        protected IDBConnector dbConnectorMarket;
        protected DayPriceInfo lastDayPriceInfo = new DayPriceInfo();
        
        /// <summary>
        /// Trading day length in hours, counted from marketOpen; it bounds both the cached-day
        /// window test and the longest period GetFormulasInTimePeriod accepts.
        /// </summary>
        protected int dayLengthH = 8;
        protected string lastStockID;
        protected string sessionID;

        protected bool debug = false;

        protected AInfluencer(IDBConnector dbConnectorScenario, IDBConnector dbConnectorMarket, int dayLengthH, string sessionID)
        {
            this.dbConnectorMarket = dbConnectorMarket;
            this.dbConnectorScenario = dbConnectorScenario;
            this.dayLengthH = dayLengthH;
            this.sessionID = sessionID;
        }

        /// <summary>
        /// Returns the stored day when [from, to] lies inside its opening window. Otherwise it
        /// returns the last-used day if that is the same stock and covers the window, else a day
        /// built by DecideDayPriceInfo for from's date; this method does not store the built day.
        /// </summary>
        private DayPriceInfo GetDayPriceInfo(string stockID, DateTime from, DateTime to, float openingPrice)
        {
            DayPriceInfo info = dayPriceInfo[stockID];
            if (from < info.marketOpen || to > info.marketOpen.AddHours(dayLengthH))
            {
                // test if requested day set is same as cached one
                if (lastStockID == stockID && 
                    from >= lastDayPriceInfo.marketOpen && 
                    to <= lastDayPriceInfo.marketOpen.AddHours(dayLengthH))
                {
                    
                    if (debug)
                    {
                        Debug.Log("Use previous " + (lastStockID != stockID) + " " + (from < lastDayPriceInfo.marketOpen) +" " + (to > lastDayPriceInfo.marketOpen.AddHours(dayLengthH)));
                    }
                    info = lastDayPriceInfo;
                }
                else
                {
                    if (debug)
                    {
                        Debug.Log("Get previous or next " + GetDayStart(info.marketOpen, from));
                    }
                    info = DecideDayPriceInfo(GetDayStart(info.marketOpen, from), stockID, openingPrice);
                }
            }

            return info;
        }

        /// <summary>
        /// Combines the date of the time point with the time of day of the market opening
        /// </summary>
        /// <param name="currentOpeningTime">Current time of market opening</param>
        /// <param name="timePoint">Time point defining the day</param>
        /// <returns>Day start - the date of opening time</returns>
        protected DateTime GetDayStart(DateTime currentOpeningTime, DateTime timePoint)
        {
            // Milliseconds of the opening time are dropped. Example: opening at 09:30:00 and a
            // time point at 14:00 on a later day give that later day at 09:30:00.
            return new DateTime(timePoint.Year, timePoint.Month, timePoint.Day, currentOpeningTime.Hour, currentOpeningTime.Minute, currentOpeningTime.Second);
        }

        protected DateTime GetDayEnd(DateTime currentOpeningTime)
        {
            return currentOpeningTime.AddHours(dayLengthH);
        }

        /// <summary>
        /// Clamps an over-long period to the end of the trading day, measured from the opening time
        /// rather than from from. With dayLengthH 8, opening 09:00, from 09:00 and to 20:00 (11 h)
        /// give 17:00; to 15:00 is returned unchanged.
        /// </summary>
        protected DateTime GetTo(DateTime currentOpeningTime, DateTime from, DateTime to)
        {
            if ((to - from).TotalHours > dayLengthH)
            {
                return currentOpeningTime.AddHours(dayLengthH);
            }
            return to;
        }

        protected float GetSimulationTimeInMin(DateTime currentOpeningTime, DateTime from, DateTime to)
        {
            // Example: from 10:00 to 12:30 within the day gives 150 minutes.
            return (float)(GetTo(currentOpeningTime, from, to) - from).TotalMinutes;
        }

        protected abstract DayPriceInfo DecideDayPriceInfo(DateTime dateToday, string stockID, float openingPrice);

        protected AFunction GetFormulaForTimePoint(string stockID, DateTime timePoint, float openingPrice)
        {
            if (dayPriceInfo.ContainsKey(stockID))
            {
                var info = GetDayPriceInfo(stockID, timePoint, timePoint, openingPrice);
                // Find returns the first function whose inclusive bounds contain the point, or
                // null if none does; at a boundary shared by two functions, the one earlier in the
                // list wins.
                return info.priceFunctions.Find(l => l.from <= timePoint && l.to >= timePoint);
            }

            Debug.LogError("Formula for time point : " + timePoint + " could not be found because stock with id : " + stockID + " is not known to market simulator");
            return null;
        }

        /// <summary>
        /// For callers that already resolved the day; a null info is reported as an unknown stock.
        /// </summary>
        protected AFunction GetFormulaForTimePoint(DayPriceInfo info, string stockID, DateTime timePoint, float openingPrice)
        {
            if (info != null)
            {
                return info.priceFunctions.Find(l => l.from <= timePoint && l.to >= timePoint);
            }

            Debug.LogError("Formula for time point : " + timePoint + " could not be found because stock with id : " + stockID + " is not known to market simulator");
            return null;
        }

        protected List<AFunction> GetFormulasForTimePoint(string stockID, DateTime timePoint, float openingPrice)
        {
            var formulas = new List<AFunction>();
            if (dayPriceInfo.ContainsKey(stockID))
            {
                var info = GetDayPriceInfo(stockID, timePoint, timePoint, openingPrice);
                // Returns every function covering the point, and an empty list when the stock is
                // unknown.
                formulas = info.priceFunctions.FindAll(l => l.from <= timePoint && l.to >= timePoint);
            }
            else
            {
                Debug.LogError("Formula for time point : " + timePoint + " could not be found because stock with id : " + stockID + " is not known to market simulator");
            }

            return formulas;
        }

        protected List<AFunction> GetFormulasInTimePeriod(string stockID, DateTime from, DateTime to, float openingPrice)
        {
            var formulas = new List<AFunction>();
            // since market has pause at the moment, we do not need to cover this case. But watch out when market is 24h
            if ((to - from).TotalHours > dayLengthH)
            {
                Debug.LogWarning("Market simulator can not handle formulas per periods longer than 1 day. Ask Dana to implement that.");
                return null;
            }

            if (dayPriceInfo.ContainsKey(stockID))
            {
                var info = GetDayPriceInfo(stockID, from, to, openingPrice);
                // Every formula overlapping the period, including one that lies wholly inside it.
                formulas = 
                info.priceFunctions.FindAll(l => l.from <= to && l.to >= from);
                
            }
            else
            {
                Debug.LogError("Formula for time period : " + from + " - " + to + " could not be found because stock with id : " + stockID + " is not known to market simulator");
            }
            return formulas;
        }

    }
}
