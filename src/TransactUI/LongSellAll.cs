using UnityEngine;
//========================================
namespace TransactUI
{
    /// <summary>
    /// Button that sells a whole long position; hidden while there is no position.
    /// </summary>
    public class LongSellAll : MonoBehaviour
    {
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
