/// <summary>
/// Russian text for the stock count shown beside the amount. Russian has three plural forms, which
/// one UI text key per singular and plural cannot cover.
/// </summary>
public static class RussianStockUITextProducer
{
    /// <summary>
    /// The word "stock" in the plural form for the count; negative counts (shorts) use their
    /// magnitude. 1, 21, 101 give "акция"; 2-4, 22-24 give "акции"; 0, 5-20, 25-30, 111-114 give
    /// "акций".
    /// </summary>
    public static string StockText(int currentStockAmount)
    {
        int amount = System.Math.Abs(currentStockAmount);
        int lastTwoDigits = amount % 100;
        int lastDigit = amount % 10;

        if (lastTwoDigits >= 11 && lastTwoDigits <= 14)
        {
            return "акций";
        }
        if (lastDigit == 1)
        {
            return "акция";
        }
        if (lastDigit >= 2 && lastDigit <= 4)
        {
            return "акции";
        }
        return "акций";
    }
}
