using UnityEngine;
//========================================
namespace TransactUI
{
    /// <summary>
    /// Button set while holding a long position: buy more, sell one or all, no shorting.
    /// </summary>
    public class Longing : MStates.State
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
            shortSell.Hide();
            longSell.Show();

            longSellAll.Show();
            shortBuyAll.Hide();
        }
    }
}
