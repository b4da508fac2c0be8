/*
 * Shows one unlock's name, price and status in three Text fields and passes a click on the row to
 * the shop's Buy with the remembered unlock id.
 */
using dk.Taltalio.Welteza.DB;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Shop
{
    /// <summary>
    /// One unlock in the ItemEmployeeShop: its name, price and status; a click buys it.
    /// </summary>
    public class ItemEmployeeShopRow : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Text priceText;
        [SerializeField]
        private Text statusText;

        /// <summary>
        /// Stays 0 until Fill runs, so a click on an unfilled row asks the shop to buy id 0.
        /// </summary>
        private int unlockID;

        public void Fill(UnlockTableData unlock, EntityStatus status)
        {
            unlockID = unlock.id;
            nameText.text = LittleTradersLocalizationFixer.Fix(unlock.name);
            priceText.text = unlock.price.ToString();
            statusText.text = status.ToString();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ItemEmployeeShop.Instance.Buy(unlockID);
        }
    }
}
