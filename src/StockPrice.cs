/*
 * Holds one price sample for a stock. The buy price, sell price and time are taken as given, and
 * the other values are read from the PriceInfo parameter map. Moving average, RSI, minimum and
 * maximum are optional and stay 0 when absent. The empty constructor leaves every value at its
 * default.
 */
using UnityEngine;
using dk.Taltalio.Welteza.MarketSimulator;

public class StockPrice
{
    private float buyPrice;
    public float BuyPrice { get { return buyPrice; } }

    private float sellPrice;
    public float SellPrice { get { return sellPrice; } }

    private float maValue;
    public float MAValue { get { return maValue; } }

    private float rsiValue;
    public float RSIValue { get { return rsiValue; } }

    private float minPrice;
    public float MinPrice { get { return minPrice; } }

    private float maxPrice;
    public float MaxPrice { get { return maxPrice; } }

    private float openingPrice;
    public float OpeningPrice { get { return openingPrice; } }

    private float closingPrice;
    public float ClosingPrice { get { return closingPrice; } }

    private System.DateTime dateTime;
    /// <summary>
    /// DateTime is the only value that can be changed after construction.
    /// </summary>
    public System.DateTime DateTime { get { return dateTime; } set { dateTime = value; } }

    public StockPrice() { }

    public StockPrice(PriceInfo price, float buyPrice, float sellPrice, System.DateTime dateTime)
    {
        this.buyPrice = buyPrice;
        this.sellPrice = sellPrice;
        this.dateTime = dateTime;

        if(price.parameterValues.ContainsKey(EPriceParameterType.movingAveragePrice))
            maValue = price.parameterValues[EPriceParameterType.movingAveragePrice];

        if (price.parameterValues.ContainsKey(EPriceParameterType.rsi))
            rsiValue = price.parameterValues[EPriceParameterType.rsi];

        if (price.parameterValues.ContainsKey(EPriceParameterType.maxPrice))
            maxPrice = price.parameterValues[EPriceParameterType.maxPrice];

        if (price.parameterValues.ContainsKey(EPriceParameterType.minPrice))
            minPrice = price.parameterValues[EPriceParameterType.minPrice];

        // Closing and opening prices are read without a key check, unlike the four optional values
        // above.
        closingPrice = price.parameterValues[EPriceParameterType.closingPrice];
        openingPrice = price.parameterValues[EPriceParameterType.openingPrice];
    }
}
