using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ArabicSupport;

/// <summary>
/// Registers with UITextContainer to get localized text and applies Arabic shaping and alignment.
/// </summary>
public class UITextElement : MonoBehaviour 
{
	private Text textElement;
    TextAnchor initialAlignment;

    public delegate void OnUpdateTextDelegate();
    public event OnUpdateTextDelegate OnUpdateText;
    
    [SerializeField] string uiID = string.Empty;
    [SerializeField] bool changeTextAlignmentWhenArabic = false;
    [SerializeField] TextAnchor arabicTextAlignment;

    public string UiID{ get{ return uiID; } set{ uiID = value; } }
	
	void Awake()
	{
		textElement = GetComponent<Text>();
        // Stores the designer alignment so it can be restored when the language switches back from
        // Arabic; before registering, which may apply it at once.
        initialAlignment = textElement.alignment;
		UITextContainer.Instance.RegisterUIElement(this);
	}
	
	void OnDestroy()
	{
		UITextContainer.Instance.UnregisterUIElement(this);
	}

    //If userDataController isn't ready, then it will attempt to update again on a later frame
	public void UpdateText(string text)
	{
		if(textElement != null)
		{            
            if(UserDataController.Instance != null && UserDataController.Instance.Data != null){
                // A text still waiting from an earlier call would overwrite this newer one.
                StopAllCoroutines();
                // Arabic text is passed through ArabicFixer before display; the raw string is not
                // shown.
                if(UserDataController.Instance.Data.Language == "Arabic")
                {
                    textElement.text = ArabicFixer.Fix(text);
                    
                    if(changeTextAlignmentWhenArabic)
                    {
                        textElement.alignment = arabicTextAlignment;
                    }
                }else{
                    textElement.text = text;
                    
                    if(changeTextAlignmentWhenArabic)
                    {
                        textElement.alignment = initialAlignment;
                    }
                }
            }else{
                if(gameObject.activeInHierarchy)
                {
                    // Only the newest pending text is kept; a coroutine from an earlier call is
                    // cancelled.
                    StopAllCoroutines();
                    StartCoroutine(TryUpdateText(text));
                }else
                {
                    // Inactive objects can't run coroutines, so raw text is set without the
                    // language handling.
                    textElement.text = text;
                }
            }

		}else{
			Debug.LogError("Can not update ui text, something is null! "+textElement);
		}

        // Fires even when the text is deferred, so listeners may see the old text.
        if(OnUpdateText != null)
        {
            OnUpdateText();
        }
		
	}
	
    /**
     * NOTE SOMETIMEs This coroutine can start before userdatacontainer awake. 
     * This means we have to wait until it has awoken. 
     * */
    IEnumerator TryUpdateText(string text)
    {
        // Waits one frame at a time with no limit.
        while(UserDataController.Instance == null || UserDataController.Instance.Data == null)
        {
            yield return null;
        }
        if(UserDataController.Instance.Data.Language == "Arabic")
        {            
            textElement.text = ArabicFixer.Fix(text);
            
            if(changeTextAlignmentWhenArabic)
            {
                textElement.alignment = arabicTextAlignment;
            }
        }else{
            textElement.text = text;
            
            if(changeTextAlignmentWhenArabic)
            {
                textElement.alignment = initialAlignment;
            }
        }
    }
}
