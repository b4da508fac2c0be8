/*
 * Tints a stock button's background from the sign of a balance: the profit color above zero, white
 * at exactly zero and the loss color below zero.
 */
using UnityEngine;
using UnityEngine.UI;


namespace StockButton
{
    public class BackgroundColor : MonoBehaviour
    {
        [SerializeField]
        Image backgroundImage;


        public void UpdateColor(float currentStockBalance)
        {
            // The zero case uses exact float equality, so a balance of 0.001 already gets the
            // profit color.
            if (currentStockBalance > 0)
            {
                backgroundImage.color = ColorScheme.Instance.Profit;
            }
            else if (currentStockBalance == 0)
            {
                backgroundImage.color = ColorScheme.Instance.White;
            }
            else
            {
                backgroundImage.color = ColorScheme.Instance.Loss;
            }
        }
    }
}
