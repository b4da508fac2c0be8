/*
 * Hands out one StockTypeButton per stock. It instantiates the button from the prefab on the first
 * request and returns the cached instance afterward, and each new instance is parented and
 * initialized with the session finance and UI before it is cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class StockTypeButtonDictionary : MonoBehaviour
{
    [SerializeField]
    GameObject stockTypeButtonPrefab;
    [SerializeField]
    TradingSessionFinance tradingSession;
    [SerializeField]
    TradingSessionUI tradingSessionUI;
    [SerializeField]
    Transform stockTypeButtonParent;

    Dictionary<Stock, StockTypeButton> stockTypeButtons = new Dictionary<Stock, StockTypeButton>();


    public StockTypeButton GetStockTypeButton(Stock stock)
    {
        if (stockTypeButtons.ContainsKey(stock))
        {
            return stockTypeButtons[stock];
        }
        else
        {
            return InstantiateStockTypeButton(stock);
        }
    }

    /// <summary>
    /// Parenting with worldPositionStays false keeps the prefab's local layout. The entry is added
    /// only after Initialize returns, so a throwing Initialize leaves no cache entry.
    /// </summary>
    StockTypeButton InstantiateStockTypeButton(Stock stock)
    {
        GameObject go = Instantiate(stockTypeButtonPrefab, Vector3.zero, Quaternion.identity);
        StockTypeButton stockTypeButton = go.GetComponent<StockTypeButton>();
        
        stockTypeButton.transform.SetParent(stockTypeButtonParent, false);
        stockTypeButton.Initialize(stock, tradingSession, tradingSessionUI);
        stockTypeButtons.Add(stock, stockTypeButton);

        return stockTypeButton;
    }
}
