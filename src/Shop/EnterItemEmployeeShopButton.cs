using UnityEngine;

namespace Shop
{
    /// <summary>
    /// A floor's button into the item and employee shop, shown in shopping mode on floors the
    /// player owns.
    /// </summary>
    public class EnterItemEmployeeShopButton : MonoBehaviour
    {
        public void ShowButton()
        {
            gameObject.SetActive(true);
        }

        public void HideButton()
        {
            gameObject.SetActive(false);
        }
    }
}
