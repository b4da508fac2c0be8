/*
 * Keeps one MarketDataContainer per session ID and forwards market operations to it. Each lookup
 * method logs and returns null, 0 or false when the session has no market. The call order is
 * CreateMarket, SetActiveMarketStocks, OpenMarket (which raises news and then starts stock
 * simulation), price queries, and CloseMarket. DestroyMarket or OnDestroy releases containers.
 */
using System;
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.MarketSimulator;
using UnityEngine;

public class MarketController : MonoBehaviour
{
    #region Static fields.
    /// The singleton instance.
    private static MarketController instance;

    #endregion

    #region Private fields.
    /// <summary>
    /// Keyed by session ID. Entries are added only by CreateMarket and removed by DestroyMarket, or
    /// all at once in OnDestroy.
    /// </summary>
    private Dictionary<string, MarketDataContainer> inGameMarkets = new Dictionary<string, MarketDataContainer>();
    #endregion

    #region Properties.
    public static MarketController Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    #region Unity methods.
    /// Set the singleton instance.
    public void Awake()
    {
        instance = this;
    }

    /// Set the singleton instance member field to null.
    /// This avoids a dangling reference.
    public void OnDestroy()
    {
		// Releases every container before clearing, but unlike DestroyMarket it does not call
		// MarketFactory.RemoveMarket.
		foreach (MarketDataContainer market in this.inGameMarkets.Values)
			market.Release();
		this.inGameMarkets.Clear();
        instance = null;
    }
	#endregion

	#region Methods.
    /// Create a market on the market simulator, with
    /// the specified market type.
    public void CreateMarket(EMarketType marketType, string sessionID, string scenarioID, int dayLengthH)
    {
        // A second create for the same session is ignored, and the first container keeps its
        // market type, scenario and day length.
        if (!this.inGameMarkets.ContainsKey(sessionID))
        {
            this.inGameMarkets.Add(sessionID, new MarketDataContainer(marketType, sessionID, scenarioID, dayLengthH));
        }
    }

    /// Destroy the market on the market simulator with
    /// the specified scenario ID.
    public void DestroyMarket(string sessionID)
    {
        // An unknown session ID does nothing and logs nothing.
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            this.inGameMarkets[sessionID].Release();
            this.inGameMarkets.Remove(sessionID);
            MarketFactory.RemoveMarket(sessionID);
        }
    }

    /// Sets which stocks are to be a part of the market.
    public void SetActiveMarketStocks(string sessionID, List<dk.Taltalio.Welteza.DB.StockTableData> activeMarketStocks)
    {
        // Count is read before the session check, so activeMarketStocks must not be null.
        Debug.Log("SetActiveMarketStocks " + sessionID + " " + activeMarketStocks.Count);

        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            // Stores the list reference that OpenMarket later passes to stock simulation through
            // ActiveMarketStocks.
            this.inGameMarkets[sessionID].ActiveMarketStocks = activeMarketStocks;
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
        }
    }

    /// Open the market on the market simulator.
    public void OpenMarket(string sessionID, DateTime dateToday)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            // OpeningTime is set before the market opens, and the news is raised with the same
            // date.
            this.inGameMarkets[sessionID].OpeningTime = dateToday;

            this.inGameMarkets[sessionID].Market.OpenMarket(dateToday, 0.5f, null);

            this.inGameMarkets[sessionID].RaiseAllNews(dateToday);

            // The player's own session initializes as a coroutine across frames; any other session
            // initializes at once on the calling thread.
            if (sessionID == UserDataController.Instance.Data.SessionID)
            {
                // Init after news was delivered to market so stock will now right values.
                this.StartCoroutine(StockSimulationController.Instance.Init(sessionID, this.ActiveMarketStocks(sessionID)));
            }
            else
            {
                StockSimulationController.Instance.InitOnMainThread(sessionID, this.ActiveMarketStocks(sessionID));
            }
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
        }
    }

    /// Forward a raised news event to the market.
    public void RaiseNewsEvent(string sessionID, string type, string stockID, float lengthH, int volume, DateTime timePoint, DateTime currentTime)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            // The empty string fills the second argument; the group variant below does the same.
            this.inGameMarkets[sessionID].Market.RaiseNewsEvent(type, string.Empty, stockID, lengthH, volume, timePoint, currentTime);
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
        }
    }

    public void RaiseNewsEventForGroup(string sessionID, string type, string groupID, float lengthH, int volume, DateTime timePoint, DateTime currentTime)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            this.inGameMarkets[sessionID].Market.RaiseNewsEventForGroup(type, string.Empty, groupID, lengthH, volume, timePoint, currentTime);
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
        }
    }

    /// Gets the price of a stock.
    public PriceInfo GetStockPrice(string sessionID, string stockID, DateTime from, float stepLengthMin, List<TechUnlockType> unlocks)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            // Check for out of market time
            if (from.AddMinutes(stepLengthMin) >= this.inGameMarkets[sessionID].ClosingTime)
                stepLengthMin = 0f;

            return this.inGameMarkets[sessionID].Market.GetStockPrice(stockID, from, stepLengthMin, unlocks);
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
            return null;
        }
    }

    /// Gets the price of a stock.
    public List<PriceInfo> GetStockPrices(string sessionID, string stockID, DateTime from, DateTime to, float stepLengthMin, List<TechUnlockType> unlocks)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            // There is no closing-time clamp here, unlike GetStockPrice.
            return this.inGameMarkets[sessionID].Market.GetStockPrices(stockID, from, to, stepLengthMin, unlocks);
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
            return null;
        }
    }

    /// Close the market on the market simulator.
    public void CloseMarket(string sessionID)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            this.inGameMarkets[sessionID].Market.CloseMarket();
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
        }
    }

    /// Gets the previous market opening price
    public float LastKnownOpeningPrice(string sessionID, string stockID)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            return this.inGameMarkets[sessionID].Market.LastKnownOpeningPrice(stockID);
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
            // A missing session returns 0, which callers cannot tell apart from a real zero price.
            return 0f;
        }
    }

    /// Returns whether the market is open.
    public bool IsOpen(string sessionID)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            return this.inGameMarkets[sessionID].Market.GetIsOpen();
        }
        else
        {
            // Only a warning is logged here, and a missing market reports as closed.
            Debug.LogWarning("Market needs to be created first!");
            return false;
        }
    }

    public void GenerateDailyNews(string sessionID, MissionController missionController, DateTime currentTime)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            this.inGameMarkets[sessionID].GenerateDailyNews(missionController, currentTime);
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
        }
    }

    public List<ANewsEvent> DayNews(string sessionID)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            return this.inGameMarkets[sessionID].DayNews;
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
            return null;
        }
    }

    public List<StockTableData> ActiveMarketStocks(string sessionID)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            return this.inGameMarkets[sessionID].ActiveMarketStocks;
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
            return null;
        }
    }

    public StockDictionary StockDictionary(string sessionID)
    {
        if (this.inGameMarkets.ContainsKey(sessionID))
        {
            return this.inGameMarkets[sessionID].StockDictionary;
        }
        else
        {
            Debug.LogError("Market needs to be created first!");
            return null;
        }
    }
	#endregion
}
