/*
 * Draws a player's trades on the price chart with Vectrosity lines: a buy or sell dot for each
 * open trade and a horizontal break-even line for each stock, shown only for the stock selected in
 * the trading session UI. OnStockTransaction is the entry point and runs three steps in order.
 * DrawNewDot adds the dot, CloseTransactions nets a closing trade against earlier opening trades
 * and removes the dots of settled ones, and DrawLine places the line at the average price of what
 * is left. Each dot is kept both as a drawn point and as a chart id with its price, so Redraw can
 * rescale every dot and line when the chart changes. An optional profit area is given the line's
 * height, or told there is no position.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Is placeholder for visualizing a transaction on log view
/// </summary>
public class TransactionUI : MonoBehaviour
{
    [SerializeField]
    private Material marketPositionMaterial;
    [SerializeField]
    private Material buyIndicator;
    [SerializeField]
    private Material sellIndicator;

    [SerializeField]
    private TradingSessionUI tradingSessionUI;
    [SerializeField]
    private TradingSessionChart.PriceCurve priceCurve;
    [SerializeField]
    private TradingSessionChart.ProfitAreaUI profitAreaUI;

    [SerializeField]
    private float dotSize = 2f;
    [SerializeField]
    private float dotTextureSize = 2f;

    [SerializeField]
    private float lineSize = 1f;
    [SerializeField]
    private float lineTextureScale = 1f;
    [SerializeField]
    private float lineTextureOffset = 1f;
    [SerializeField]
    private Color lineColor = Color.green;

    /// <summary>
    /// For each stock id, two discrete lines keyed "buy" and "sell" whose points are the dots;
    /// point k of each line matches entry k under the same key in transactionPointIds.
    /// </summary>
    private Dictionary<string, Dictionary<string, VectorLine>> transactionPoints = new Dictionary<string, Dictionary<string, VectorLine>>();
    /// <summary>
    /// Chart id and raw price of each dot, kept so Redraw can recompute screen positions after the
    /// price curve's scale changes.
    /// </summary>
    private Dictionary<string, Dictionary<string, List<PointInfo>>> transactionPointIds = new Dictionary<string, Dictionary<string, List<PointInfo>>>();

    /// <summary>
    /// One two-point horizontal line per stock id spanning the chart, paired below with the
    /// unscaled break-even price it was last placed at; a stored value of zero keeps the line
    /// inactive.
    /// </summary>
    private Dictionary<string, VectorLine> openingPositions = new Dictionary<string, VectorLine>();
    private Dictionary<string, float> openingPositionValues = new Dictionary<string, float>();

    /// <summary>
    /// Copies of received transactions with positive amounts, in arrival order; CloseTransactions
    /// lowers amounts and removes settled entries, and BreakEvenStockTransaction sums what remains.
    /// </summary>
    List<StockTransaction> actualStockTransactions = new List<StockTransaction>();

    /// <summary>
    /// Global visibility flag; while false, every dot line and break-even line is set inactive
    /// whatever stock is selected.
    /// </summary>
    bool show = true;

    public void Show()
    {
        show = true;
        Redraw();
    }
    public void Hide()
    {
        show = false;
        Redraw();
    }

    /// <summary>
    /// Lines are destroyed before the maps are cleared, because DeleteAllTransactions reaches them
    /// only through those maps.
    /// </summary>
    public void Reset()
    {
        DeleteAllTransactions();
        transactionPoints.Clear();
        transactionPointIds.Clear();
        openingPositions.Clear();
        openingPositionValues.Clear();
        actualStockTransactions.Clear();
    }

    public void OnStockTransaction(StockTransaction stockTransaction)
    {

        // Amounts are stored as positive numbers, so only the transaction type decides the sign
        // used in netting and averaging.
        StockTransaction newStockTransaction = stockTransaction.Clone();
        newStockTransaction.AmountOfStocks = Mathf.Abs(newStockTransaction.AmountOfStocks);
        actualStockTransactions.Add(newStockTransaction);

        // The order matters: CloseTransactions expects the new dot to be the last point of its
        // list, and DrawLine must run after netting so its average covers only trades still open.
        DrawNewDot(stockTransaction.StockTransactionType, stockTransaction.Stock.StockData.id);
        CloseTransactions(stockTransaction.Stock);
        DrawLine(stockTransaction);
    }



    /// <summary>
    /// Adds one dot at the chart's latest price point: LongBuy and ShortBuy go to the buy line at
    /// the last buy price, and every other type goes to the sell line at the last sell price. A
    /// stock's two lines are created on its first trade, with the dot size, indicator materials and
    /// the price curve's weld distance.
    /// </summary>
    void DrawNewDot(StockTransactionType stockTransactionType, string stockId)
    {

        if (!transactionPoints.ContainsKey(stockId))
        {

            transactionPoints.Add(stockId, new Dictionary<string, VectorLine>());

            transactionPoints[stockId].Add("buy", new VectorLine("Transactions buy", new List<Vector2>(), dotSize));
            transactionPoints[stockId]["buy"].material = buyIndicator;
            transactionPoints[stockId]["buy"].textureScale = dotTextureSize;
            transactionPoints[stockId]["buy"].maxWeldDistance = priceCurve.MaxWeldDistance;
            transactionPoints[stockId]["buy"].lineType = LineType.Discrete;

            transactionPoints[stockId].Add("sell", new VectorLine("Transactions sell", new List<Vector2>(), dotSize));
            transactionPoints[stockId]["sell"].material = sellIndicator;
            transactionPoints[stockId]["sell"].textureScale = dotTextureSize;
            transactionPoints[stockId]["sell"].maxWeldDistance = priceCurve.MaxWeldDistance;
            transactionPoints[stockId]["sell"].lineType = LineType.Discrete;

            transactionPointIds.Add(stockId, new Dictionary<string, List<PointInfo>>());

            transactionPointIds[stockId].Add("buy", new List<PointInfo>());
            transactionPointIds[stockId].Add("sell", new List<PointInfo>());
        }

        // Both calls write priceId, so the value left by the second call gives the x position of
        // either dot.
        int priceId = 0;
        float buyPrice = priceCurve.LastBuyPrice(out priceId);
        float sellPrice = priceCurve.LastSellPrice(out priceId);

        Vector2 buyPos = new Vector2(priceCurve.ScaleX(priceId), priceCurve.ScaleY(buyPrice));
        Vector2 sellPos = new Vector2(priceCurve.ScaleX(priceId), priceCurve.ScaleY(sellPrice));

        if (stockTransactionType == StockTransactionType.LongBuy || stockTransactionType == StockTransactionType.ShortBuy)
        {
            transactionPoints[stockId]["buy"].points2.Add(buyPos);
            // The PointInfo is appended together with the point, so both lists keep the same order
            // and length.
            transactionPointIds[stockId]["buy"].Add(new PointInfo(priceId, buyPrice));
            transactionPoints[stockId]["buy"].Draw();
        }
        else
        {
            transactionPoints[stockId]["sell"].points2.Add(sellPos);
            transactionPointIds[stockId]["sell"].Add(new PointInfo(priceId, sellPrice));
            transactionPoints[stockId]["sell"].Draw();
        }
    }

    /// <summary>
    /// Moves the stock's break-even line to the average price from BreakEvenStockTransaction and
    /// stretches it across the chart's current width, creating the line on the stock's first trade.
    /// It then updates the profit area only when this stock is the selected one.
    /// </summary>
    void DrawLine(StockTransaction stockTransaction)
    {
        float priceValue = BreakEvenStockTransaction(stockTransaction.Stock);

        string stockId = stockTransaction.Stock.StockData.id;

        float yValue = priceCurve.ScaleY(priceValue);
        float xStart = priceCurve.ScaledXStart();
        float xEnd = priceCurve.ScaledXEnd();

        if (!openingPositions.ContainsKey(stockId))
        {

            openingPositions.Add(stockId, new VectorLine("Transaction", new List<Vector2>(), lineSize));
            openingPositions[stockId].material = marketPositionMaterial;
            openingPositionValues.Add(stockId, priceValue);

            openingPositions[stockId].color = lineColor;
            openingPositions[stockId].textureScale = lineTextureScale;
            openingPositions[stockId].textureOffset = lineTextureOffset;

            openingPositions[stockId].maxWeldDistance = priceCurve.MaxWeldDistance;
        }

        // A new line has no points yet, so two are added; later calls overwrite the same two,
        // which keeps Redraw's indices 0 and 1 valid.
        if (openingPositions[stockId].points2.Count < 2)
        {
            openingPositions[stockId].points2.Add(new Vector2(xStart, yValue));
            openingPositions[stockId].points2.Add(new Vector2(xEnd, yValue));
        }
        else
        {
            openingPositions[stockId].points2[0] = new Vector2(xStart, yValue);
            openingPositions[stockId].points2[1] = new Vector2(xEnd, yValue);
        }

        openingPositionValues[stockId] = priceValue;
        // A break-even price of zero means there is no open position, so the line is hidden
        // instead of being drawn at y = 0; as in Redraw, it shows only for the selected stock
        // while the marks are shown.
        openingPositions[stockId].active = show && tradingSessionUI.CurrentlySelectedStockSimulation.StockID == stockId && priceValue != 0;

        openingPositions[stockId].Draw();

        if (profitAreaUI == null)
            return;

        if (tradingSessionUI.CurrentlySelectedStockSimulation.StockID == stockId)
        {
            if (openingPositions[stockId].active)
            {
                // The second argument is true when the stock has more sell dots left than buy
                // dots.
                profitAreaUI.NewPosition(yValue, transactionPoints[stockId]["sell"].points2.Count > transactionPoints[stockId]["buy"].points2.Count);
            }
            else
            {
                profitAreaUI.NoPosition();
            }
        }
    }

    /// <summary>
    /// Returns a weighted average price of the stock's remaining trades. Buy-type trades are valued
    /// at their buy price and sell-type trades at their sell price; LongBuy and ShortSell add to
    /// both totals while LongSell and ShortBuy subtract. For example, LongBuy 10 at 5 and LongBuy 6
    /// at 8 give (50 + 48) / 16 = 6.125. A zero total price or zero net amount returns 0, which
    /// callers treat as no position.
    /// </summary>
    float BreakEvenStockTransaction(Stock stock)
    {
        float totalPrice = 0f;
        float totalAmountOfStocks = 0f;

        foreach (var stockTransaction in actualStockTransactions)
        {
            if (stockTransaction.Stock == stock)
            {
                float calcPrice = stockTransaction.AmountOfStocks * stockTransaction.StockPrice.SellPrice;

                if (stockTransaction.StockTransactionType == StockTransactionType.LongBuy || stockTransaction.StockTransactionType == StockTransactionType.ShortBuy)
                    calcPrice = stockTransaction.AmountOfStocks * stockTransaction.StockPrice.BuyPrice;

                if (stockTransaction.StockTransactionType == StockTransactionType.LongBuy || stockTransaction.StockTransactionType == StockTransactionType.ShortSell)
                {
                    totalPrice += calcPrice;
                    totalAmountOfStocks += stockTransaction.AmountOfStocks;
                }
                else
                {
                    totalPrice -= calcPrice;
                    totalAmountOfStocks -= stockTransaction.AmountOfStocks;
                }
            }
        }

        if (totalPrice == 0 || totalAmountOfStocks == 0)
            return 0;

        return totalPrice / totalAmountOfStocks;
    }


    /// <summary>
    /// Recomputes every dot and break-even line from stored chart ids and prices through the price
    /// curve's current scale. It sets each one active or inactive from the show flag and the
    /// selected stock, then draws them.
    /// </summary>
    public void Redraw()
    {
        // One vector is reused for all points; this works because Vector2 is a value type, so each
        // assignment into points2 stores a copy.
        Vector2 vector = new Vector2(0, 0);

        foreach (var stockId in transactionPoints.Keys)
        {
            if (!show)
            {
                transactionPoints[stockId]["buy"].active = false;
                transactionPoints[stockId]["sell"].active = false;
            }
            else if (tradingSessionUI.CurrentlySelectedStockSimulation.StockID == stockId)
            {
                transactionPoints[stockId]["buy"].active = true;
                transactionPoints[stockId]["sell"].active = true;
            }
            else
            {
                transactionPoints[stockId]["buy"].active = false;
                transactionPoints[stockId]["sell"].active = false;
            }



            int count = 0;
            foreach (var pointInfo in transactionPointIds[stockId]["buy"])
            {
                vector.x = priceCurve.ScaleX(pointInfo.id);
                vector.y = priceCurve.ScaleY(pointInfo.price);

                transactionPoints[stockId]["buy"].points2[count] = vector;
                count++;
            }

            transactionPoints[stockId]["buy"].Draw();

            count = 0;
            foreach (var pointInfo in transactionPointIds[stockId]["sell"])
            {
                vector.x = priceCurve.ScaleX(pointInfo.id);
                vector.y = priceCurve.ScaleY(pointInfo.price);

                transactionPoints[stockId]["sell"].points2[count] = vector;
                count++;
            }

            transactionPoints[stockId]["sell"].Draw();
        }

        foreach (var stockId in openingPositions.Keys)
        {
            if (!show)
            {
                openingPositions[stockId].active = false;
            } else if (tradingSessionUI.CurrentlySelectedStockSimulation.StockID == stockId && openingPositionValues[stockId] != 0)
            {
                openingPositions[stockId].active = true;
            }
            else
            {
                openingPositions[stockId].active = false;
            }

            float yValue = priceCurve.ScaleY(openingPositionValues[stockId]);
            float xStart = priceCurve.ScaledXStart();
            float xEnd = priceCurve.ScaledXEnd();

            // Indices 0 and 1 exist because DrawLine gives every new line two points when it
            // creates it.
            openingPositions[stockId].points2[0] = new Vector2(xStart, yValue);
            openingPositions[stockId].points2[1] = new Vector2(xEnd, yValue);

            openingPositions[stockId].Draw();

            if(profitAreaUI != null && tradingSessionUI.CurrentlySelectedStockSimulation.StockID == stockId && openingPositions[stockId].active)
            {
                profitAreaUI.NewPosition(yValue, transactionPoints[stockId]["sell"].points2.Count > transactionPoints[stockId]["buy"].points2.Count);
            }
        }

        // After the loop, the profit area is cleared when the selected stock has no line or its
        // line is inactive, for example at a zero break-even price.
        if (profitAreaUI != null && tradingSessionUI.CurrentlySelectedStockSimulation != null)
            if (!openingPositions.ContainsKey(tradingSessionUI.CurrentlySelectedStockSimulation.StockID) 
                    || !openingPositions[tradingSessionUI.CurrentlySelectedStockSimulation.StockID].active)
            {
                profitAreaUI.NoPosition();
            }
    }

    /// <summary>
    /// Finds out the last transaction, closes the relevant transactions
    /// Keeps the rest open
    /// E.g. This can happen if there are 2 active LongBuys and the player makes a LongSell
    /// One of the LongBuys has to be closed. So the LongSell is checked against the first one
    /// First one gets removed. Second one derivatives are calculated. Second one is kept open.
    /// </summary>
    public void CloseTransactions(Stock stock)
    {

        // When called from OnStockTransaction, this is the trade just added; only LongSell and
        // ShortBuy close anything, and other types leave the list unchanged.
        StockTransaction lastTransaction = actualStockTransactions[actualStockTransactions.Count - 1];

        if (lastTransaction.StockTransactionType == StockTransactionType.LongSell || lastTransaction.StockTransactionType == StockTransactionType.ShortBuy)
        {

            List<int> transactionIndices = new List<int>();
            List<int> pointIndices = new List<int>();

            // Both counters start at -1, so after each increment they hold the index of the
            // current transaction's dot within its buy or sell list. This depends on kept
            // transactions and their dots always being added and removed together.
            int buyPoints = -1;
            int sellPoints = -1;

            for (int i = 0; i < actualStockTransactions.Count - 1; i++)
            {

                if (actualStockTransactions[i].Stock == stock)
                {
                    if (actualStockTransactions[i].StockTransactionType == StockTransactionType.LongBuy || actualStockTransactions[i].StockTransactionType == StockTransactionType.ShortBuy)
                        buyPoints += 1;
                    else
                        sellPoints += 1;


                    // A LongSell settles earlier LongBuys and a ShortBuy settles earlier
                    // ShortSells, oldest first, by subtracting the closing amount from each in
                    // turn.
                    if ((lastTransaction.StockTransactionType == StockTransactionType.LongSell && actualStockTransactions[i].StockTransactionType == StockTransactionType.LongBuy)
                            || (lastTransaction.StockTransactionType == StockTransactionType.ShortBuy && actualStockTransactions[i].StockTransactionType == StockTransactionType.ShortSell))
                    {
                        actualStockTransactions[i].AmountOfStocks -= lastTransaction.AmountOfStocks;

                        // A fully used opener is marked for removal, and its overshoot becomes the
                        // amount still to close. For example, with LongBuys of 5 and 5 and then
                        // LongSell 7, the first drops to -2 and is removed, leaving 2 to close;
                        // the second drops to 3 and stays.
                        if (actualStockTransactions[i].AmountOfStocks <= 0)
                        {

                            if (actualStockTransactions[i].StockTransactionType == StockTransactionType.LongBuy || actualStockTransactions[i].StockTransactionType == StockTransactionType.ShortBuy)
                            {
                                pointIndices.Add(buyPoints);
                            }
                            else
                            {
                                pointIndices.Add(sellPoints);
                            }

                            transactionIndices.Add(i);

                            lastTransaction.AmountOfStocks = Mathf.Abs(actualStockTransactions[i].AmountOfStocks);
                        }

                        // A zero or positive remainder means the closing trade is used up, so it
                        // is marked for removal and the search stops. If the openers run out
                        // first, the closing trade stays in the list with the amount still open.
                        if (actualStockTransactions[i].AmountOfStocks >= 0)
                        {
                            // The closing trade's dot is the last in its list, added by
                            // DrawNewDot; a ShortBuy's dot is in the buy list and a LongSell's in
                            // the sell list.
                            if (lastTransaction.StockTransactionType == StockTransactionType.LongBuy || lastTransaction.StockTransactionType == StockTransactionType.ShortBuy)
                            {
                                pointIndices.Add(transactionPointIds[stock.StockData.id]["buy"].Count - 1);
                            }
                            else
                            {
                                pointIndices.Add(transactionPointIds[stock.StockData.id]["sell"].Count - 1);
                            }

                            transactionIndices.Add(actualStockTransactions.Count - 1);
                            break;
                        }
                    }
                }
            }

            // Indices were collected in ascending order, so removing from the highest first keeps
            // each lower index pointing at the same entry.
            pointIndices.Reverse();
            transactionIndices.Reverse();


            int count = 0;
            foreach (var transactionIndex in transactionIndices)
            {
                if (actualStockTransactions[transactionIndex].StockTransactionType == StockTransactionType.LongBuy || actualStockTransactions[transactionIndex].StockTransactionType == StockTransactionType.ShortBuy)
                {
                    transactionPointIds[stock.StockData.id]["buy"].RemoveAt(pointIndices[count]);
                    transactionPoints[stock.StockData.id]["buy"].points2.RemoveAt(pointIndices[count]);
                    transactionPoints[stock.StockData.id]["buy"].Draw();
                }
                else
                {
                    transactionPointIds[stock.StockData.id]["sell"].RemoveAt(pointIndices[count]);
                    transactionPoints[stock.StockData.id]["sell"].points2.RemoveAt(pointIndices[count]);
                    transactionPoints[stock.StockData.id]["sell"].Draw();
                }

                actualStockTransactions.RemoveAt(transactionIndex);


                count++;
            }
        }
    }

    /// <summary>
    /// Destroys the two dot lines and the break-even line of every stock that has dots; each such
    /// stock also has a break-even line because OnStockTransaction creates both.
    /// </summary>
    void DeleteAllTransactions()
    {
        foreach (var stockId in transactionPoints.Keys)
        {
            transactionPoints[stockId]["buy"].active = false;
            VectorLine.Destroy(new VectorLine[] { transactionPoints[stockId]["buy"] });

            transactionPoints[stockId]["sell"].active = false;
            VectorLine.Destroy(new VectorLine[] { transactionPoints[stockId]["sell"] });

            openingPositions[stockId].active = false;
            VectorLine.Destroy(new VectorLine[] { openingPositions[stockId] });

        }
    }

    /// <summary>
    /// Chart id and unscaled price of one dot, used by Redraw to place it again.
    /// </summary>
    class PointInfo
    {
        public int id;
        public float price;

        public PointInfo(int id, float price)
        {
            this.id = id;
            this.price = price;
        }
    }
}
