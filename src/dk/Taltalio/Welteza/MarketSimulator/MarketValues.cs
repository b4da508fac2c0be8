using UnityEngine;

namespace dk.Taltalio.Welteza.MarketSimulator
{
    /// <summary>
    /// This class is made just to store pre-set values for market factors
    /// </summary>
    public static class MarketValues
    {
        /// <summary>
        /// Each Min/Max pair is a range and Min must not exceed Max. Pattern lengths are in hours,
        /// e.g. 1 to 3 h.
        /// </summary>
        static float minPatternLengthH = 1f;
        static float maxPatternLengthH = 3f;
        static int minNPatternInfluence = 1;
        static int maxNPatternInfluence = 15;

        static float minEPatternLengthH = 0.5f;
        static float maxEPatternLengthH = 1.5f;

        // is used to calculate such things as hour for a new news to be placed in the day
        static float aMinValue = 0.4f;
        /// <summary>
        /// Only getters are exposed and nothing here assigns these fields again, so all values stay
        /// fixed for the run.
        /// </summary>
        static int aMRandomValue = 5;

        // is used to calculate such things as hour duration
        static float bMinValue = 0.05f;
        static int bMRandomValue = 10;


        // Stcok market relevant stuff
        static float minStockPrice = 5f;
        /// <summary>
        /// Stock prices range from 5 to 1000.
        /// </summary>
        static float maxStockPrice = 1000f;
        /// <summary>
        /// This is the max/min starting point for stock price variation.
        /// </summary>
        static float minStockPriceTrend = 2f;
        /// <summary>
        /// This is the max/min starting point for stock price variation.
        /// </summary>
        static float maxStockPriceTrend = 20f;

        /// <summary>
        /// News influence ranges from 10 to 30.
        /// </summary>
        static float minNewsInfluence = 10f;
        static float maxNewsInfluence = 30f;


        public static float MinPatternLengthH { get { return minPatternLengthH; } }
        public static float MaxPatternLengthH { get { return maxPatternLengthH; } }
        public static int MinNPatternInfluence { get { return minNPatternInfluence; } }
        public static int MaxNPatternInfluence { get { return maxNPatternInfluence; } }

        public static float MinEPatternLengthH { get { return minEPatternLengthH; } }
        public static float MaxEPatternLengthH { get { return maxEPatternLengthH; } }
        
        public static float AMinValue { get { return aMinValue; } }
        public static int AMRandomValue { get { return aMRandomValue; } }
        
        public static float BMinValue { get { return bMinValue; } }
        public static int BMRandomValue { get { return bMRandomValue; } }

        public static float MinStockPrice { get { return minStockPrice; } }
        public static float MaxStockPrice { get { return maxStockPrice; } }
        public static float MinStockPriceTrend { get { return minStockPriceTrend; } }
        public static float MaxStockPriceTrend { get { return maxStockPriceTrend; } }

        public static float MinNewsInfluence { get { return minNewsInfluence; } }
        public static float MaxNewsInfluence { get { return maxNewsInfluence; } }
    }
}
