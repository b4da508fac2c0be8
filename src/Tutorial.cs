/*
 * A tutorial pop-up that TutorialController creates and removes. Initialize gives the GameObject
 * the tutorial ID as its name, and the controller finds active tutorials by that name. It then
 * places the pop-up under the shared canvas and starts two iTween intro animations: an elastic
 * scale-in of an optional target and a delayed alpha fade of an optional canvas group. Terminate
 * raises OnTerminate for listeners. The SelfDestroy methods hand the instance back to the
 * controller, which records the tutorial as completed, saves and destroys it.
 */
using UnityEngine;

public class Tutorial: MonoBehaviour
{
    public delegate void OnTerminateDelegate();
    public event OnTerminateDelegate OnTerminate;

    [SerializeField] GameObject introTweenTarget;
    [SerializeField] CanvasGroup canvasGroup;

    float scaleDuration = 0.6f;
    float scaleStartValue = 0.6f;

    float fadeInDelay = 0.1f;
    float fadeInDuration = 0.3f;

    /**
     * Called via iTween
     * */
    void FadeIn(float normalized)
    {
        // iTween calls this by its string name "FadeIn" on each update, passing the tweened value
        // from 0 to 1, so renaming it silently stops the fade.
        canvasGroup.alpha = normalized;
    }

    #region PUBLIC API
    public void Initialize(string name, Transform transformToParent)
    {
        this.name = name;
        // Passing false keeps the prefab's local layout values, so the pop-up stays placed
        // relative to the canvas rather than at its world position.
        transform.SetParent(transformToParent, false);
        // UI siblings render in order, so a newer pop-up is drawn beneath any tutorials already on
        // the canvas.
        transform.SetAsFirstSibling();

        if(introTweenTarget != null)
        {
            introTweenTarget.transform.localScale = new Vector3(scaleStartValue, scaleStartValue, scaleStartValue);
            iTween.ScaleTo(introTweenTarget, iTween.Hash(
                "scale", Vector3.one,
                "easetype", iTween.EaseType.easeOutElastic,
                "time", scaleDuration));
        }

        if(canvasGroup != null)
        {
            // Alpha starts at 0 so the panel stays invisible during the 0.1 s delay, and then
            // fades in over 0.3 s.
            FadeIn(0);
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0f,
                "to", 1f,
                "easetype", iTween.EaseType.easeInQuad,
                "time", fadeInDuration,
                "onupdatetarget", gameObject,
                "onupdate", "FadeIn",
                "delay", fadeInDelay));
        }
    }

    public void Terminate()
    {
        if(OnTerminate != null)
        {
            OnTerminate();
        }
    }

    /**
     * Calls on tutorial controller to clear the terminated tutorial and remove it
     * */
    public void SelfDestroy()
    {
        TutorialController.Instance.FinishTutorial(this);
    }

    public void SelfDestroyAndTriggerAnotherTutorial(string name)
    {
        // The next tutorial is skipped if it is already active or completed, so calling this twice
        // does not spawn a duplicate.
        TutorialController.Instance.EnterTutorialIfNotAlreadyTaken(name);
        TutorialController.Instance.FinishTutorial(this);
    }
    #endregion
}
