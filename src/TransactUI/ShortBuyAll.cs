using UnityEngine;
//========================================
namespace TransactUI
{
    /// <summary>
    /// Button that buys back a whole short position; hidden while there is no position.
    /// </summary>
    public class ShortBuyAll : MonoBehaviour
    {
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
