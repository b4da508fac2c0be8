/*
 * Replaces the placeholder token in the sibling Text with the user's GameSparksUserName. It does
 * this once at Start if enabled, and again after every UITextElement update, since a text update
 * can bring the placeholder back.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]
public class UITextFillInUserName : MonoBehaviour 
{
    const string tutorialUserInputName = "[*[username]*]";

    Text text;

    [SerializeField] bool fillInOnAwake = true;

	// Use this for initialization
	void Start () 
    {
        text = GetComponent<Text>();
        
        if(fillInOnAwake)
        {
            FillIn();
        }
        UITextElement elem = GetComponent<UITextElement>();
        if(elem != null)
        {
            // Re-fills the name after each localized text update.
            elem.OnUpdateText += FillIn;
        }
	}

    public void FillIn()
    {
        // After the replace, the token is gone, so later calls do nothing until the text is set
        // again.
        if(text.text.Contains(tutorialUserInputName))
        {
            text.text = text.text.Replace(tutorialUserInputName, UserDataController.Instance.Data.GameSparksUserName);
        }
    }
}
