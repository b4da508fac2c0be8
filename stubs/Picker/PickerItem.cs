// Stand-in for the UI picker asset's Picker.PickerItem (one entry of a PickerScrollRect).
using UnityEngine;
using UnityEngine.EventSystems;

namespace Picker
{
    /// <summary>
    /// A tap on the item scrolls its picker to it, which selects it.
    /// </summary>
    public class PickerItem : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                PickerScrollRect picker = t.GetComponent<PickerScrollRect>();
                if (picker != null)
                {
                    picker.ScrollTo(this);
                    return;
                }
            }
        }
    }
}
