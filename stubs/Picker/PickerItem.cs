// Stand-in for the UI picker asset's Picker.PickerItem (one entry of a PickerScrollRect).
using UnityEngine;

namespace Picker
{
    public class PickerItem : MonoBehaviour
    {
    }
}
