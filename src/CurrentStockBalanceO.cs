/*
 * Shows a stock balance as a profit or loss line, coloured from the shared ColorScheme, and clears
 * the text at exactly zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentStockBalanceO : MonoBehaviour {
    Text text;
    void Awake () {
        text = GetComponent<Text>();
    }
    public void UpdateText (float currentStockBalance) {
        if (currentStockBalance > 0f) {
            text.color = ColorScheme.Instance.Profit;
            text.text = "PROFIT: $ " + currentStockBalance.ToString("n2");
        } else if (currentStockBalance == 0f) {
            text.color = ColorScheme.Instance.Black;
            text.text = string.Empty;
        } else {
            text.color = ColorScheme.Instance.Loss;
            // The "n2" format keeps the minus sign, so -3.5 appears as "LOSS: $ -3.50".
            text.text = "LOSS: $ " + currentStockBalance.ToString("n2");
        }
    }
}
