using UnityEngine;
//========================================
namespace TransactUI
{
    /// <summary>
    /// Button set while holding a long position: buy more or sell, no shorting.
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

        public override void Enter()
        {
            longBuy.Show();
            shortBuy.Hide();
            shortSell.Hide();
            longSell.Show();
        }
    }
}
