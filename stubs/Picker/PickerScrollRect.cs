// Stand-in for the UI picker asset's Picker.PickerScrollRect (a scroll list that snaps to one selected item).
using System.Collections.Generic;
using UnityEngine;

namespace Picker
{
    /// <summary>
    /// The PickerItems among its children, in hierarchy order; one of them is selected (the first at
    /// the start). Nothing is drawn, so a scroll selects its target at once.
    /// </summary>
    public class PickerScrollRect : MonoBehaviour
    {
        private int selectedIndex;

        private List<PickerItem> Items
        {
            get { return new List<PickerItem>(GetComponentsInChildren<PickerItem>()); }
        }

        /// <summary>
        /// Selects the item at index; immediate only decides between a jump and an animated scroll
        /// on a screen.
        /// </summary>
        public void ScrollTo(int index, bool immediate)
        {
            selectedIndex = index;
        }

        /// <summary>
        /// Selects the item; an item that is not in this picker changes nothing.
        /// </summary>
        public void ScrollTo(PickerItem item)
        {
            int index = Items.IndexOf(item);
            if (index >= 0)
            {
                selectedIndex = index;
            }
        }

        /// <summary>
        /// The selected item, or null when the picker has no item at that place.
        /// </summary>
        public PickerItem GetSelectedPickerItem()
        {
            List<PickerItem> items = Items;
            return selectedIndex >= 0 && selectedIndex < items.Count ? items[selectedIndex] : null;
        }
    }
}
