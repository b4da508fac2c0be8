/*
 * Gives a button a pressed look that follows the selection state: selecting it moves the button
 * graphic down one unit and hides the overlay, and deselecting puts both back.
 */
using UnityEngine;
using UnityEngine.UI;


public class ToggleButton : MonoBehaviour
{
  [SerializeField]
  private SelectionSelectable selectable;

  [SerializeField]
  private RectTransform standardButtonRectTransform;

  [SerializeField]
  private GameObject overlayGO;

  private void Awake()
  {
    selectable.OnSelected += OnSelected;
    selectable.OnDeselected += OnDeselected;
  }

  private void OnSelected()
  {
    standardButtonRectTransform.anchoredPosition = new Vector2(0, -1);
    overlayGO.SetActive(false);
  }

  private void OnDeselected()
  {
    standardButtonRectTransform.anchoredPosition = new Vector2(0, 0);
    overlayGO.SetActive(true);
  }
}
