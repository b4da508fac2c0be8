using System.Collections.Generic;
using UnityEngine;

namespace StockButton
{
    /// <summary>
    /// Makes one selection button per stock of the trading session; the first one made is selected,
    /// so the session has a current stock.
    /// </summary>
    public class SelectionButtonGenerator : MonoBehaviour
    {
        [SerializeField]
        GameObject selectionButtonPrefab;

        [SerializeField]
        Transform buttonParent;

        [SerializeField]
        SelectionController selectionController;

        [SerializeField]
        TradingSessionUI tradingSessionUI;

        List<SelectionButton> selectionButtons = new List<SelectionButton>();

        public void Create(Stock stock)
        {
            GameObject go = Instantiate(selectionButtonPrefab, Vector3.zero, Quaternion.identity);
            SelectionButton selectionButton = go.GetComponent<SelectionButton>();

            selectionButton.Initialize(buttonParent, selectionController, tradingSessionUI);
            selectionButton.FillIn(stock);
            selectionButtons.Add(selectionButton);

            if (selectionButtons.Count == 1)
            {
                selectionButton.SelectionSelectable.Select();
            }
        }

        public void UpdateBalances()
        {
            foreach (SelectionButton selectionButton in selectionButtons)
            {
                selectionButton.UpdateBalance();
            }
        }

        /// <summary>
        /// Removes every button when the session ends; the selection is emptied first so no
        /// removed button stays selected.
        /// </summary>
        public void Reset()
        {
            selectionController.EmptyCurrentlySelected();

            foreach (SelectionButton selectionButton in selectionButtons)
            {
                Destroy(selectionButton.gameObject);
            }

            selectionButtons.Clear();
        }
    }
}
