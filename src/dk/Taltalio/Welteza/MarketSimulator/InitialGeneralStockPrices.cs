/*
 * Holds one stock's prices keyed by time, along with pattern length and influence bounds.
 * FindWithStockID scans a dictionary's keys in order and returns the value of the first key whose
 * id matches, or null if none does.
 */
using System.Collections.Generic;
using System;
using dk.Taltalio.Welteza.DB;

namespace dk.Taltalio.Welteza.MarketSimulator
{
    [Obsolete("Should be removed or updated and used")]
    public class InitialGeneralStockPrices
    {
        public Dictionary<DateTime, float> priceInfo = new Dictionary<DateTime, float>();
        public string stockID;

        public float patternLengthH;
        public float maxPatternInfluence;
        public float minPatternInfluence;


        public static InitialGeneralStockPrices FindWithStockID(Dictionary<StockTableData, InitialGeneralStockPrices> data, string stockID)
        {
            foreach (var item in data)
            {
                if (item.Key.id == stockID)
                    return item.Value;
            }
            return null;
        }
    }
}
