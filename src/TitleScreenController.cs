/*
 * Drives the title screen: on Awake it shows the canvas, flags the game as still in the title
 * screen, hides the buttons and resets the wrapper's look. Each loading step calls Progress to
 * move the bar; at the last step the bar is swapped for buttons, chosen by whether the user is
 * registered. ExitTitleScreen clears the flag, plays the closing animation and then destroys the
 * screen's object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script that controls main title screen and adds such functionality as
/// loadbar progression change, buttons behaviours. It is attached to TitleScreen
/// GO.
/// </summary>
public class TitleScreenController : MonoBehaviour
{
  [SerializeField]
  private LittleTradersGame littleTradersGame;
  
  [SerializeField]
  private Canvas canvas;

  [SerializeField]
  private UnityEngine.UI.Slider loadingBar;

  [SerializeField]
  private UIButton startButton;

  [SerializeField]
  private UIButton startButton2;

  [SerializeField]
  private UIButton loginButton;

  [SerializeField]
  private UIButton socials;

  [SerializeField]
  private RectTransform wrapperRectTransform;

  [SerializeField]
  private CanvasGroup wrapperCanvasGroup;

  private static TitleScreenController instance;

  [SerializeField]
  private bool isOn = true;

  private int progressIndex = 1;

  private int maxProgressIndex = 19;

  private float animationDuration = 0.5f;

  private float spinDegrees = 166;

  public static TitleScreenController Instance
  {
    get
    {
      return instance;
    }
  }

  private void Awake()
  {
    instance = this;

    if (isOn){
      canvas.enabled = true;
      littleTradersGame.StillInTitleScreen = true;
      startButton.Hide(false);
      startButton2.Hide(false);
      loginButton.Hide(false);
      socials.Hide(false);
      wrapperRectTransform.localScale = Vector3.one;
      wrapperRectTransform.eulerAngles = Vector3.zero;
      wrapperCanvasGroup.alpha = 1;
    }
  }

  public void Progress()
  {
    // Maps the step index onto the bar's upper half before counting the step: the first call,
    // index 1 of 19, gives 0.5 + 0.5 * 1 / 19 ≈ 0.53, and the highest value shown is for index 18,
    // about 0.97.
    loadingBar.value = Mathf.Lerp(0.5f, 1f, Mathf.InverseLerp(0, maxProgressIndex, progressIndex));
    progressIndex++;
    // Runs once, when the count reaches 19 on the eighteenth call; later calls only move the
    // hidden bar.
    if (progressIndex == maxProgressIndex)
    {
      loadingBar.gameObject.SetActive(false);
      socials.Show(true);
      Debug.Log(UserDataController.Instance.IsUserRegistered + "    " + UserDataController.Instance.Data.StepReachedInGameSparksRegistration);
      if (UserDataController.Instance.IsUserRegistered)
      {
        // Registered users get the single start button only after the first login response has
        // arrived.
        StartCoroutine(ShowButtonsWhenLoginHasBeenTried());
      }
      else
      {
        startButton2.Show(true);
        loginButton.Show(true);
        UITextContainer.Instance.OnDatabaseChange();
      }
    }
  }

  private IEnumerator ShowButtonsWhenLoginHasBeenTried()
  {
    while (!UserDataController.Instance.InitialResponseHasBeenReceived)
    {
      yield return null;
    }
    startButton.Show(true);
    UITextContainer.Instance.OnDatabaseChange();
  }

  public void SwitchToOneStartButton(){
    startButton2.Hide(true);
    loginButton.Hide(true);
    startButton.Show(true);
  }

  public void ExitTitleScreen()
  {
    littleTradersGame.StillInTitleScreen = false;
    StartCoroutine(WrapperAnimation());
  }

  private IEnumerator WrapperAnimation()
  {
    // This tween is started without waiting, so the shrink and fade run alongside the spin; the
    // object is destroyed once the spin, which has the same duration, is done.
    StartCoroutine(pTween.To(animationDuration, 1f, 0f, t => {
      wrapperRectTransform.localScale = new Vector3(t, t, t);
      wrapperCanvasGroup.alpha = t;
    }));

    yield return StartCoroutine(pTween.To(animationDuration, 0, spinDegrees, t => {
      wrapperRectTransform.eulerAngles = new Vector3(0, 0, t);
    }));
    Destroy(this.gameObject);
  }
}
