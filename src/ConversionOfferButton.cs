/*
 * Displays one mission offer as a UI button: FillIn sets the localized title and description, sums
 * the reward amounts and starts a coroutine that downloads and fits the logo. Select records an
 * analytics event, ends the conversion character, starts the mission and triggers a reward check.
 * Initialize must run once after instantiation to place the button under its parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dk.Taltalio.WeltezaServers;

public class ConversionOfferButton : MonoBehaviour 
{
    [SerializeField] private Text title;
    [SerializeField] private Text description;
    [SerializeField] private RawImage logoImage;
    [SerializeField] private Text rewardText;

    private MissionContainer missionContainer;


    /// <summary>
    /// Will initialize the button by setting its parent transform so the <see cref="ConversionOfferButtonsController"/> will not get disturbed by the <see cref="LayoutGroup"/>
    /// </summary>
    /// <param name="parentTransform">Parent transform.</param>
    public void Initialize(Transform parentTransform)
    {
        // Passing false keeps the prefab's local position and scale instead of preserving its
        // world placement.
        transform.SetParent(parentTransform, false);
        Debug.Log("Initialize");
    }

    /// <summary>
    /// Fills in the offer that this button represents.
    /// </summary>
    /// <param name="missionContainer">Mission container.</param>
    public void FillIn(MissionContainer missionContainer)
    {
        Debug.Log("FillIn");

        // Buttons hidden by the controller are shown again when reused.
        gameObject.SetActive(true);

        this.missionContainer = missionContainer;
        Debug.Log(missionContainer.ToString());

        title.text = LittleTradersLocalizationFixer.Fix(missionContainer.title);
        description.text = LittleTradersLocalizationFixer.Fix(missionContainer.description);
        
        StartCoroutine(GetWebImage());

        int rewardValue = 0;
        
        // The displayed reward is the plain sum of all amounts, for example 5 and 10 show 15.
        foreach (MissionContainer.RewardContainer reward in missionContainer.rewards) 
        {
            rewardValue += reward.amount;
        }

        rewardText.text = rewardValue.ToString();
    }

    /// <summary>
    /// Downloads a web image
    /// </summary>
    /// <returns>The web image.</returns>
    IEnumerator GetWebImage()
    {
        // The download starts on each FillIn; the texture is assigned once it completes.
        WWW www = new WWW(missionContainer.logoURL);

        yield return www;

        Debug.Log("Finished downloading image from: " + missionContainer.logoURL);

        logoImage.texture = www.texture;
       
        LayoutElement logoImageLayoutElement = logoImage.GetComponent<LayoutElement>();
        logoImage.SetNativeSize();
        RectTransform logoImageRectTransform = logoImage.GetComponent<RectTransform>();

        #region Limit the size

        float maxWidth = 100;
        

        if(logoImageRectTransform.sizeDelta.x > maxWidth)
        {
            // Scales both sides by the same factor to keep the aspect ratio: 400 by 200 divides by
            // 4 to give 100 by 50.
            logoImageRectTransform.sizeDelta /= logoImageRectTransform.sizeDelta.x / maxWidth;
        }

        #endregion

        // Copying the final size into the layout element keeps the layout group from resizing the
        // logo.
        logoImageLayoutElement.minWidth = logoImageRectTransform.sizeDelta.x;
        logoImageLayoutElement.minHeight = logoImageRectTransform.sizeDelta.y;
    }

    /// <summary>
    /// Uses the container stored by the last FillIn, so FillIn must run before Select.
    /// </summary>
    public void Select() 
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:MissionSelected:" + GAHelper.SafeArg(missionContainer.ToString()));

        ConversionCharacter.Instance.ConversionEnded();
        JalranoConversionController.Instance.StartMission(missionContainer);
        ConversionRewardsChecker.Instance.CheckForRewards();  
    }

    /// <summary>
    /// Replaces the mission text with the UI texts looked up by each Text's own UITextElement id.
    /// </summary>
    public void UpdateBannetText()
    {
        Debug.Log("UpdateBanner");

        UITextElement uiTitle = title.GetComponent<UITextElement>();
        Debug.Log("uiTitle id: " + uiTitle);
        title.text = UITextContainer.Instance.GetUIText(uiTitle.UiID);
        Debug.Log("uiTitle text: " + UITextContainer.Instance.GetUIText(uiTitle.UiID));
        
        UITextElement uiDescription = description.GetComponent<UITextElement>();
        Debug.Log("uiDecription id: " + uiDescription);
        description.text = UITextContainer.Instance.GetUIText(uiDescription.UiID);
        Debug.Log("uiDecription text: " + UITextContainer.Instance.GetUIText(uiDescription.UiID));
        
        UITextElement uiReward = rewardText.GetComponent<UITextElement>();
        Debug.Log("uiReward id: " + uiReward);
        rewardText.text = UITextContainer.Instance.GetUIText(uiReward.UiID);
        Debug.Log("uiReward text: " + UITextContainer.Instance.GetUIText(uiReward.UiID));
    }
}
