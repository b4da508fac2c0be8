/*
 * Eases a meter's x scale toward reputation divided by the amount needed to unlock, or toward full
 * after Fill.
 */
using UnityEngine;

public class CurrentReputationO : MonoBehaviour
{
    private RectTransform meter;

    private float target;
    private float velocity;
    private float smoothTime = 0.5f; 

    private void Awake()
    {
        meter = GetComponent<RectTransform>();
    }
    
    public void Refresh(int reputationToUnlock)
    {
        // 30 reputation out of 120 gives 0.25, and the float cast keeps the fraction. Ratios above
        // 1 are not clamped.
        target = UserDataController.Instance.Data.Reputation / (float)reputationToUnlock;
    }

    public void Fill()
    {           
        target = 1.0f;
    }
    
    private void Update()
    {       
        // velocity carries SmoothDamp's state from one frame to the next.
        meter.localScale = new Vector3(Mathf.SmoothDamp(meter.localScale.x, target, ref velocity, smoothTime), 1.0f, 1.0f);
    }
}
