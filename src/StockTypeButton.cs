using UnityEngine;

/// <summary>
/// A stock's button in the row laid out by StockTypeButtonArranger; made once per stock by
/// StockTypeButtonDictionary and shown or hidden afterwards.
/// </summary>
public class StockTypeButton : MonoBehaviour
{
    Stock stock;

    public Stock Stock
    {
        get
        {
            return stock;
        }
    }

    public void Initialize(Stock stock, TradingSessionFinance tradingSession, TradingSessionUI tradingSessionUI)
    {
        this.stock = stock;
    }

    /// <summary>
    /// Shows the button at this anchored position in its parent.
    /// </summary>
    public void Activate(Vector2 position)
    {
        gameObject.SetActive(true);
        GetComponent<RectTransform>().anchoredPosition = position;
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
