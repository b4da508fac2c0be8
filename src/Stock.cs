/*
 * Pairs a stock's table row with its icon sprite, which the constructor loads from Resources at
 * "StockIcons/" plus the row's iconID.
 */
using UnityEngine;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.SpaceSim;
using dk.Taltalio.Welteza.MarketSimulator;


public class Stock
{
    private StockTableData stockData;
    public StockTableData StockData { get { return stockData; } set { stockData = value; } }

    private Sprite icon;
    public Sprite Icon { get { return icon; } }

    public Stock(StockTableData stockInfo)
    {
        stockData = stockInfo;
        icon = (Sprite)Resources.Load("StockIcons/" + stockData.iconID, typeof(Sprite));
        // A missing sprite is logged, but the Stock is still built with a null Icon. Replacing
        // StockData later does not reload Icon.
        if (icon == null)
            Debug.LogError("StockIcon Sprite not found: " + stockData.iconID);
    }
}
