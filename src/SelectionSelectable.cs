using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One selectable of a SelectionController; a click selects it.
/// </summary>
public class SelectionSelectable : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private SelectionController selectionController;

    private bool selected;

    public event Action OnSelected;
    public event Action OnDeselected;

    public void Initialize(SelectionController selectionController)
    {
        this.selectionController = selectionController;
    }

    /// <summary>
    /// The controller's current selectable is deselected first (also when it is this one), then
    /// this one is selected.
    /// </summary>
    public void Select()
    {
        selectionController.SetCurrentlySelected(this);
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        Select();
    }

    /// <summary>
    /// Called by the controller only.
    /// </summary>
    internal void SetSelected(bool selected)
    {
        this.selected = selected;

        if (selected)
        {
            if (OnSelected != null)
            {
                OnSelected.Invoke();
            }
        }
        else
        {
            if (OnDeselected != null)
            {
                OnDeselected.Invoke();
            }
        }
    }

    public bool Selected
    {
        get { return selected; }
    }
}
