using UnityEngine;
//========================================
namespace TransactUI
{
    /// <summary>
    /// Button set while short: add to the short or buy back one or all, no long trades.
    /// </summary>
    public class Shorting : MStates.State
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
            longBuy.Hide();
            shortBuy.Show();
            shortSell.Show();
            longSell.Hide();

            shortBuyAll.Show();
            longSellAll.Hide();
        }
    }
}
