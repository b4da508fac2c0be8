/*
 * Carries a stock's price parameter values from a starting time, together with a step length in
 * minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace dk.Taltalio.Welteza.MarketSimulator
{
    /// <summary>
    /// Placeholder public API method info
    /// </summary>
    public class PriceInfo
    {
        public string stockID;
        public Dictionary<EPriceParameterType, float> parameterValues = new Dictionary<EPriceParameterType, float>();
        public DateTime from;
        public float stepLengthMin;
    }
}
