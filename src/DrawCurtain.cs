using System.Collections;
using UnityEngine;

/// <summary>
/// Slides a curtain between its drawn-out and drawn-in positions; it is off while drawn out.
/// </summary>
public class DrawCurtain : MonoBehaviour
{
    [SerializeField]
    private RectTransform curtain;
    [SerializeField]
    private Vector2 drawnOutPosition;
    [SerializeField]
    private Vector2 drawnInPosition;
    [SerializeField]
    private float duration = 0.5f;

    private IEnumerator drawCoroutine;

    public void DrawIn()
    {
        curtain.gameObject.SetActive(true);

        // Starts from where the curtain is, so reversing mid-way does not jump.
        Vector2 from = curtain.anchoredPosition;

        Draw(pTween.To(duration, t => Move(from, drawnInPosition, t)));
    }

    public void DrawOut()
    {
        Vector2 from = curtain.anchoredPosition;

        Draw(pTween.OnComplete(
            pTween.To(duration, t => Move(from, drawnOutPosition, t)),
            () => curtain.gameObject.SetActive(false)));
    }

    private void Draw(IEnumerator coroutine)
    {
        if (drawCoroutine != null)
        {
            StopCoroutine(drawCoroutine);
        }

        drawCoroutine = coroutine;
        StartCoroutine(drawCoroutine);
    }

    private void Move(Vector2 from, Vector2 to, float t)
    {
        curtain.anchoredPosition = new Vector2(Mathf.Lerp(from.x, to.x, t), Mathf.Lerp(from.y, to.y, t));
    }
}
