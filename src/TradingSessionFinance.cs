/*
 * Records each trade of a session as a StockTransaction and works out positions, cash and profit
 * from that list whenever asked, so the list is the only state kept. Transact appends a record
 * priced at the stock simulation's current game-time prices. It then makes TradingSessionUI
 * refresh and hands the new record to TransactionUI. Initialize must run before any query, because
 * the mission supplies the session ID and the investment. Reset empties the list when a session
 * ends. Amounts are signed: the long buy button passes +1 and the short sell button passes -1, so
 * a negative position is a short.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TradingSessionFinance : MonoBehaviour
{
    [SerializeField]
    private TransactionUI transactionUI = null;
    //========================================

    [SerializeField]
    private TradingSessionUI tradingSessionUI = null;

    private AMission mission;

    /// <summary>
    /// Only Transact adds to this list and only Reset empties it; every query walks it in full.
    /// </summary>
    private List<StockTransaction> stockTransactions = new List<StockTransaction>();

    public void Initialize(AMission mission)
    {
        this.mission = mission;
    }

    public void Reset()
    {
        stockTransactions.Clear();
    }

    public void Transact(Stock stock, StockTransactionType stockTransactionType, int amount)
    {
        // The price pair stored here is what every later cost and cash figure is computed from,
        // paired with the session's own game-world time.
        stockTransactions.Add(new StockTransaction(
            stock,
            GetStockSimulation(stock).GetGameTimePrices(),
            stockTransactionType,
            amount,
            TimeController.Instance.CurrentGameWorldTimeForSession(mission.SessionID)));

        // The new record is already in the list, so every balance the UI reads during its refresh
        // includes this trade.
        tradingSessionUI.StockTransacted();

        transactionUI.OnStockTransaction(stockTransactions[stockTransactions.Count - 1]);
    }

    /// <summary>
    /// Net position is the sum of the signed amounts. For example, +1, +1, -1 gives 1; 0 means flat
    /// and a negative result means short.
    /// </summary>
    public int GetCurrentStockAmount(Stock stock)
    {
        int stockAmount = 0;

        foreach (StockTransaction stockTransaction in stockTransactions)
        {
            if (stockTransaction.Stock == stock)
            {
                stockAmount += stockTransaction.AmountOfStocks;
            }

        }

        return stockAmount;
    }

    /// <summary>
    /// Net cash put into the stock. Buy records are priced at BuyPrice and sell records at
    /// SellPrice, each times its signed amount. For example, a LongBuy of +1 at 10 and a ShortSell
    /// of -1 at a sell price of 9 give 10 - 9 = 1.
    /// </summary>
    public float GetCurrentStockValue(Stock stock)
    {
        float stockValue = 0f;

        foreach (StockTransaction stockTransaction in stockTransactions)
        {
            if (stockTransaction.Stock == stock)
            {
                switch (stockTransaction.StockTransactionType)
                {
                    case StockTransactionType.LongBuy:
                        stockValue += stockTransaction.StockPrice.BuyPrice * stockTransaction.AmountOfStocks;
                        break;
                    case StockTransactionType.LongSell:
                        stockValue += stockTransaction.StockPrice.SellPrice * stockTransaction.AmountOfStocks;
                        break;
                    case StockTransactionType.ShortBuy:
                        stockValue += stockTransaction.StockPrice.BuyPrice * stockTransaction.AmountOfStocks;
                        break;
                    case StockTransactionType.ShortSell:
                        stockValue += stockTransaction.StockPrice.SellPrice * stockTransaction.AmountOfStocks;
                        break;
                }
            }
        }

        return stockValue;
    }

    /// <summary>
    /// Profit on the stock if the position were closed now: the negated cash put in, plus the open
    /// position valued at the price that would close it. A long position of 2 bought at 10 gives
    /// -20, and a current sell price of 12 adds 24, for 4. A short of -1 sold at 9 gives 9, and a
    /// current buy price of 11 adds -11, for -2. When the position is flat, the result is just the
    /// realized profit.
    /// </summary>
    public float GetCurrentStockBalance(Stock stock)
    {
        int currentAmountOfStocks = GetCurrentStockAmount(stock);
        float stockBalance = -GetCurrentStockValue(stock);

        // A long position closes by selling, so it uses the sell price; a short closes by buying
        // back, and its negative amount subtracts the buy price.
        if (currentAmountOfStocks > 0)
        {
            stockBalance += GetStockSimulation(stock).GetGameTimeSellPrice() * currentAmountOfStocks;
        }
        else
        if (currentAmountOfStocks < 0)
        {
            stockBalance += GetStockSimulation(stock).GetGameTimeBuyPrice() * currentAmountOfStocks;
        }

        return stockBalance;
    }

    /// <summary>
    /// Works like GetCurrentStockBalance, but counts only the trades made since the running
    /// position last returned to zero.
    /// </summary>
    public float GetCurrentStockBalanceSinceLastTimeThisStockWasInZero(Stock stock)
    {
        int currentAmountOfStocks = 0;
        float stockBalance = 0f;

        foreach (StockTransaction stockTransaction in stockTransactions)
        {
            if (stockTransaction.Stock == stock)
            {
                currentAmountOfStocks += stockTransaction.AmountOfStocks;

                switch (stockTransaction.StockTransactionType)
                {
                    case StockTransactionType.LongBuy:
                        stockBalance += stockTransaction.StockPrice.BuyPrice * stockTransaction.AmountOfStocks;
                        break;
                    case StockTransactionType.LongSell:
                        stockBalance += stockTransaction.StockPrice.SellPrice * stockTransaction.AmountOfStocks;
                        break;
                    case StockTransactionType.ShortBuy:
                        stockBalance += stockTransaction.StockPrice.BuyPrice * stockTransaction.AmountOfStocks;
                        break;
                    case StockTransactionType.ShortSell:
                        stockBalance += stockTransaction.StockPrice.SellPrice * stockTransaction.AmountOfStocks;
                        break;

                }

                // The reset comes after the closing trade is added, so that trade's cash is
                // dropped too. For example: LongBuy +1 at 10 gives a sum of 10; ShortSell -1 at 12
                // brings the amount to 0 and the sum to -2, which resets to 0; LongBuy +1 at 11
                // gives a sum of 11. The result is then -11 plus the current sell price.
                if (currentAmountOfStocks == 0)
                {
                    stockBalance = 0f;
                }
            }
        }

        stockBalance = -stockBalance;

        if (currentAmountOfStocks > 0)
        {
            stockBalance += GetStockSimulation(stock).GetGameTimeSellPrice() * currentAmountOfStocks;
        }
        else
        if (currentAmountOfStocks < 0)
        {
            stockBalance += GetStockSimulation(stock).GetGameTimeBuyPrice() * currentAmountOfStocks;
        }

        return stockBalance;
    }

    /// <summary>
    /// Investment minus the net cash paid into each stock listed in the session's simulations.
    /// </summary>
    public float GetCurrentIngameMoney()
    {
        float ingameMoney = mission.Investment;

        foreach (var item in StockSimulationController.Instance.AllStockSimulations(mission.SessionID).Keys)
        {
            ingameMoney -= GetCurrentStockValue(item);
        }

        return ingameMoney;
    }

    /// <summary>
    /// Total equity: the investment plus each stock's close-now profit. This is the figure the UI
    /// compares with the goal and bonus limits.
    /// </summary>
    public float GetCurrentBalance()
    {
        float balance = mission.Investment;

        foreach (Stock s in StockSimulationController.Instance.AllStockSimulations(mission.SessionID).Keys)
        {
            balance += GetCurrentStockBalance(s);
        }

        return balance;
    }

    /// <summary>
    /// Cash available for new trades, walking the records of every stock. Short records use the
    /// opposite price side and sign to long ones. With the short sell amount of -1, a short sale
    /// takes its buy price away from this figure. For example, with an investment of 100, a LongBuy
    /// of +1 at 10 leaves 90, and then a ShortSell of -1 at a buy price of 11 leaves 79.
    /// </summary>
    public float GetCurrentAvailableIngameMoney()
    {
        float ingameMoney = mission.Investment;

        foreach (StockTransaction stockTransaction in stockTransactions)
        {
            switch (stockTransaction.StockTransactionType)
            {
                case StockTransactionType.LongBuy:
                    ingameMoney -= stockTransaction.StockPrice.BuyPrice * stockTransaction.AmountOfStocks;
                    break;
                case StockTransactionType.LongSell:
                    ingameMoney -= stockTransaction.StockPrice.SellPrice * stockTransaction.AmountOfStocks;
                    break;
                case StockTransactionType.ShortBuy:
                    ingameMoney += stockTransaction.StockPrice.SellPrice * stockTransaction.AmountOfStocks;
                    break;
                case StockTransactionType.ShortSell:
                    ingameMoney += stockTransaction.StockPrice.BuyPrice * stockTransaction.AmountOfStocks;
                    break;
            }
        }

        return ingameMoney;
    }

    /// <summary>
    /// Looks the simulation up by the mission's session ID, so it needs Initialize to have run.
    /// </summary>
    public StockSimulation GetStockSimulation(Stock stock)
    {
        return StockSimulationController.Instance.GetStockSimulation(mission.SessionID, stock);
    }
    
    /// <summary>
    /// Debug aid: pressing Z logs each recorded trade's game-world time and stock name.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            foreach (StockTransaction st in stockTransactions)
            {
                Debug.Log(st.DateTime + " " + st.Stock.StockData.name);
            }
        }
    }
}

public class StockTransaction
{
    //========================================

    private Stock stock;

    //========================================

    private StockPrice stockPrice;

    //--------------------------------------------------------

    private StockTransactionType stockTransactionType;

    //--------------------------------------------------------

    private int amountOfStocks;

    //--------------------------------------------------------

    private DateTime dateTime;

    public StockTransaction(Stock stock, StockPrice stockPrice, StockTransactionType stockTransactionType, int amountOfStocks, DateTime dateTime)
    {
        this.stock = stock;

        this.stockPrice = stockPrice;

        this.stockTransactionType = stockTransactionType;

        this.amountOfStocks = amountOfStocks;

        this.dateTime = dateTime;
    }

    public Stock Stock
    {
        get
        {
            return stock;
        }
    }

    public StockPrice StockPrice
    {
        get
        {
            return stockPrice;
        }
    }

    public StockTransactionType StockTransactionType
    {
        get
        {
            return stockTransactionType;
        }
    }

    public int AmountOfStocks
    {
        get
        {
            return amountOfStocks;
        }
        set
        {
            amountOfStocks = value;
        }
    }

    /// <summary>
    /// Builds a new record from the same five values, so setting AmountOfStocks on the copy leaves
    /// this one unchanged.
    /// </summary>
    public StockTransaction Clone()
    {
        return new StockTransaction(stock, stockPrice, stockTransactionType, amountOfStocks, dateTime);
    }

    public DateTime DateTime
    {
        get
        {
            return dateTime;
        }
    }
}
