/*
 * Slides a RectTransform between a rest position and an offset position, either instantly or with
 * an iTween ValueTo that calls SetAnchoredPosition by name. Show enables the button and Hide
 * disables it. When day1SpecialX is set and the game-world date is 1 January 1920, both positions
 * use x = -27.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton : MonoBehaviour 
{
	[SerializeField] RectTransform transformToMove;
	
	[SerializeField] Button button;

    [SerializeField] Vector2 offset;

	[SerializeField] float delay;

    float drawInDuration = 0.65f;
    float drawOutDuration = 0.25f;

    [SerializeField] bool day1SpecialX;
	
	public void Show(bool animated)
	{
		if(button != null)
		{
			button.enabled = true;
		}
		
		if(!animated)
		{
			SetAnchoredPosition(GetZeroPosition());
		}else
		{
			// Cancels any running show or hide tween on this object so two tweens do not fight.
			// The new tween starts from the current position, so reversing partway through stays
			// smooth.
			iTween.Stop(gameObject);

			var parameters = iTween.Hash(
				"from", transformToMove.anchoredPosition,
				"to", GetZeroPosition(),  
				"easetype", iTween.EaseType.easeOutElastic,
				"time", drawInDuration,
			    "onupdatetarget", gameObject, 
			    "onupdate", "SetAnchoredPosition",
			    "delay", delay);
			iTween.ValueTo(gameObject, parameters);
		}
	}
	
    Vector2 GetZeroPosition()
    {
        if(day1SpecialX)
        {
            // Only the date part is compared, so any time of day on that date matches.
            if(TimeController.Instance.CurrentGameWorldTime.Date == new System.DateTime(1920, 1, 1))
            {
                return new Vector2(-27, 0);
            }
        }
        return Vector2.zero;
	}
	
    public void Hide(bool animated)
    {
        if(button != null)
        {
            button.enabled = false;
        }
        
        if(!animated)
        {
            SetAnchoredPosition(GetOffsetPosition());
        }else
        {
            iTween.Stop(gameObject);
            var parameters = iTween.Hash(
				"from", transformToMove.anchoredPosition,
                "to", GetOffsetPosition(),  
                "easetype", iTween.EaseType.easeInQuad,
                "time", drawOutDuration,
                "onupdatetarget", gameObject, 
                "onupdate", "SetAnchoredPosition",
                "delay", delay);
            iTween.ValueTo(gameObject, parameters);
        }
    }

    Vector2 GetOffsetPosition()
    {
        if(day1SpecialX)
        {
            // On that date the offset keeps its y but uses x = -27. For example, offset (0, -100)
            // becomes (-27, -100).
            if(TimeController.Instance.CurrentGameWorldTime.Date == new System.DateTime(1920, 1, 1))
            {
                return new Vector2(-27, offset.y);
            }
        }
        return offset;
    }

    /// <summary>
    /// iTween calls this by the string "SetAnchoredPosition"; renaming it breaks both animated
    /// paths.
    /// </summary>
    void SetAnchoredPosition(Vector2 position)
    {
        transformToMove.anchoredPosition = position;
    }
}
