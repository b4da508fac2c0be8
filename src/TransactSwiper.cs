/*
 * Watches the vertical position of a dragged transform every frame and logs at most one buy or
 * sell per gesture. Passing above the transact limit logs BUY, passing below its negative logs
 * SELL, and either one makes the money bag image fully transparent. When the position comes back
 * within the reset limit of zero, the gesture ends and the image becomes opaque again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransactSwiper : MonoBehaviour
{

    [SerializeField]
    private Transform moveableTransform;
    [SerializeField]
    private Image moneyBagGO;
    [SerializeField]
    private TradingSessionFinance tradingSession;

    private float transactLimit = 20f;
    private float resetLimit = 1f;

    /// <summary>
    /// Set once a gesture passes a limit and cleared only inside the reset band; with limits 20 and
    /// 1, y = -25 gives SELL, and y = 0.5 then resets.
    /// </summary>
    private bool hasTransactedInThisGesture;

    void Update()
    {

        print(moveableTransform.position.y);

        if (!hasTransactedInThisGesture)
        {
            if (moveableTransform.position.y < -transactLimit)
            {
                Debug.Log("SELL");
                hasTransactedInThisGesture = true;
                moneyBagGO.color = new Color(1f, 1f, 1f, 0f);
            }
        }

        if (!hasTransactedInThisGesture)
        {
            if (moveableTransform.position.y > transactLimit)
            {
                Debug.Log("BUY");
                hasTransactedInThisGesture = true;
                moneyBagGO.color = new Color(1f, 1f, 1f, 0f);
            }
        }

        if (hasTransactedInThisGesture)
        {
            if (moveableTransform.position.y > -resetLimit && moveableTransform.position.y < resetLimit)
            {
                Debug.Log("reset");
                hasTransactedInThisGesture = false;
                moneyBagGO.color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }
}
