/*
 * Transaction button set for a flat position: it offers only a single long buy or a single short
 * sell, and hides each option that closes a position.
 */
using UnityEngine;

namespace TransactUI
{
    public class NoStocks : MStates.State
    {
        [SerializeField]
        private LongBuy longBuy = null;
        [SerializeField]
        private ShortBuy shortBuy = null;
        [SerializeField]
        private ShortSell shortSell = null;
        [SerializeField]
        private LongSell longSell = null;

        [SerializeField]
        private ShortBuyAll shortBuyAll = null;
        [SerializeField]
        private LongSellAll longSellAll = null;

        public override void Enter()
        {
            longBuy.Show();
            shortBuy.Hide();
            // ShortSell.Show still applies its own unlock and funds checks.
            shortSell.Show();
            longSell.Hide();

            shortBuyAll.Hide();
            longSellAll.Hide();
        }
    }
}
