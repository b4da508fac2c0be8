/*
 * Market variant tied to the fixed "1920USA" database name. It passes its day length in hours and
 * session ID to the base market, and its finalizer disconnects both the scenario and market
 * database connectors.
 */
using StockTableData = dk.Taltalio.Welteza.DB.StockTableData;
using PriceTableData = dk.Taltalio.Welteza.DB.PriceTableData;
using IInfluencer = dk.Taltalio.Welteza.MarketSimulator.Influencer.IInfluencer;
using BasicInfluencer = dk.Taltalio.Welteza.MarketSimulator.Influencer.BasicInfluencer;
using EInfluencerType = dk.Taltalio.Welteza.MarketSimulator.Influencer.EInfluencerType;

namespace dk.Taltalio.Welteza.MarketSimulator
{
    /// <summary>
    /// Class for instantiating the 1920 USA market
    /// </summary>
    public class Market1920USA : AMarket
    {
        public Market1920USA(int dayLengthH, string sessionID) : base(dayLengthH, sessionID)
        {
        }

        ~Market1920USA()
        {
            dbConnectorScenario.Disconnect();
            dbConnectorMarket.Disconnect();
        }

        public override string GetDBName()
        {
            return "1920USA";
        }
    }
}
