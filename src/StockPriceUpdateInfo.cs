/*
 * Plain data holder for the time window and settings of a stock price update.
 */
using System;
public class StockPriceUpdateInfo
{
    public DateTime to;
    public DateTime from;
    public float updateInterval;
    public int simulationStartH;
    public int simulationEndH;


}
