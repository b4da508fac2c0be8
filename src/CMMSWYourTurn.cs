/*
 * Shows one pooled line for each battle where it is the player's turn, and hides the panel when
 * there are none.
 */
using UnityEngine;

public class CMMSWYourTurn : MonoBehaviour
{
    [SerializeField] private GameObject cmUILineYourTurnPrefab;
    private Pool<CMUILineYourTurn> cmUILineYourTurnsPool;

    public static CMMSWYourTurn Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        cmUILineYourTurnsPool = new Pool<CMUILineYourTurn>(cmUILineYourTurnPrefab, transform);
    }

    public void Refresh()
    {
        System.Collections.Generic.List<TradiBattleResponseData> yourTurn = TradiBattlesController.Instance.YourTurn;

        Debug.Log("COUNT YourTurns: " + yourTurn.Count);

        cmUILineYourTurnsPool.PutAllToSleep();
        if (yourTurn.Count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            for (int i = 0; i < yourTurn.Count; i++)
            {
                // Lines are numbered from 0 in list order.
                cmUILineYourTurnsPool.WakeUpNext().WakeUp(yourTurn[i], i);
            }
        }
    }
}
