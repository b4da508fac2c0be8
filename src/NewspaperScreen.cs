/*
 * Activates the newspaper screen, fills its headline from the day's paperboy news, randomizes the
 * text lines and picture, then spins and scales the page in over the tween duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewspaperScreen : MonoBehaviour
{
    [SerializeField] private Text headline;
    [SerializeField] private NewspaperLinesController newspaperLinesController;
    [SerializeField] private NewspicController newspicController;
    [SerializeField] private RectTransform newspaperRectTransform;

    private float duration = 0.75f;
    private int revolutions = 5;

    public void ShowNewspaperScreen()
    {
        gameObject.SetActive(true);

        StartCoroutine(Show());
    }
    public IEnumerator Show()
    {
        ANewsEvent newsEvent = MarketController.Instance.DayNews(UserDataController.Instance.Data.SessionID).Find(n => n.NewsSourceType == NewsSourceType.Paperboy);
        // With no paperboy event for the session, the headline keeps whatever text it had.
        if (newsEvent != null)
        {
            headline.text = newsEvent.Text.ToUpper();
        }

        newspaperLinesController.RandomizeLineLengths();
        newspicController.InsertRandomPic();

        yield return StartCoroutine(pTween.To(duration, t =>
        {
            // As t goes from 0 to 1 the page turns five full revolutions while growing from zero
            // size; the Vector2 sets the z scale to 0.
            newspaperRectTransform.eulerAngles = new Vector3(0, 0, (t * 360 * revolutions) % 360);
            newspaperRectTransform.localScale = new Vector2(t, t);
        }));
    }
}
