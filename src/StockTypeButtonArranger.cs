/*
 * Lays out the buttons for a list of stocks in one row and answers next and previous stock queries
 * from that row's order. Arrange appends to the active list, so Clear must run before re-arranging
 * or buttons are listed twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class StockTypeButtonArranger : MonoBehaviour
{
    [SerializeField]
    StockTypeButtonDictionary stockTypeButtonDictionary;
    [SerializeField]
    RectTransform stockTypeButtonParent;

    List<StockTypeButton>activeStockTypeButtons = new List<StockTypeButton>();

    int spacing = 45;
    Vector2 offset = new Vector2(1, 1);

    /// <summary>
    /// Button i sits at x = 45*i + 1 and the parent width becomes 45*count + 1, so three stocks
    /// place buttons at 1, 46 and 91 in a row 136 wide.
    /// </summary>
    public void Arrange(List<Stock>stocks)
    {
        for (int i = 0;i < stocks.Count;i ++)
        {
            StockTypeButton stockTypeButton = stockTypeButtonDictionary.GetStockTypeButton(stocks[i]);
			stockTypeButton.Activate(new Vector2(spacing * i  + offset.x, offset.y));
			
            activeStockTypeButtons.Add(stockTypeButton);
        }
        stockTypeButtonParent.sizeDelta = new Vector2(spacing * stocks.Count + offset.x , stockTypeButtonParent.sizeDelta.y);
    }

    public void Clear()
    {
        foreach(StockTypeButton stockTypeButton in activeStockTypeButtons)
        {
            stockTypeButton.Deactivate();
        }

        activeStockTypeButtons.Clear();
    }

    /// <summary>
    /// Stops at the end instead of wrapping: with four buttons, both the third and the fourth yield
    /// the fourth. An unknown stock gives IndexOf -1, so index 0 and the first stock are returned.
    /// </summary>
    public Stock GetNextStock(Stock stock)
    {
        StockTypeButton stockTypeButton = stockTypeButtonDictionary.GetStockTypeButton(stock);

        int index = activeStockTypeButtons.IndexOf(stockTypeButton) + 1;

        if (index < activeStockTypeButtons.Count - 1)
        {
            return activeStockTypeButtons[index].Stock;
        }
        else
        {
            return activeStockTypeButtons[activeStockTypeButtons.Count - 1].Stock;
        }
    }

    /// <summary>
    /// Clamps at the first button, and an unknown stock gives index -2, which also returns the
    /// first stock.
    /// </summary>
    public Stock GetPreviousStock(Stock stock)
    {
        StockTypeButton stockTypeButton = stockTypeButtonDictionary.GetStockTypeButton(stock);

        int index = activeStockTypeButtons.IndexOf(stockTypeButton) - 1;

        if (index >= 0)
        {
            return activeStockTypeButtons[index].Stock;
        }
        else
        {
            return activeStockTypeButtons[0].Stock;
        }
    }
}
