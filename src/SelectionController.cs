using UnityEngine;

/// <summary>
/// Keeps at most one of its selectables selected.
/// </summary>
public class SelectionController : MonoBehaviour
{
    private SelectionSelectable currentlySelected;

    /// <summary>
    /// Deselects the current selectable, then selects the given one; null leaves none selected.
    /// </summary>
    public void SetCurrentlySelected(SelectionSelectable selectable)
    {
        EmptyCurrentlySelected();

        currentlySelected = selectable;

        if (currentlySelected != null)
        {
            currentlySelected.SetSelected(true);
        }
    }

    public void EmptyCurrentlySelected()
    {
        if (currentlySelected == null)
        {
            return;
        }

        // Cleared before the event, so a handler sees nothing selected.
        SelectionSelectable previous = currentlySelected;
        currentlySelected = null;
        previous.SetSelected(false);
    }
}
