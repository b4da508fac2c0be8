/*
 * Shows four kinds of battle lines, each from its own pool and its own TradiBattlesController
 * list: invitations sent, battles where it is their turn, declined battles and expired battles.
 * The panel stays active if any list has entries. One counter runs across all four loops, so the
 * lines get continuous positions in this fixed order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CMMSWTheirTurn : MonoBehaviour
{
    [SerializeField] private GameObject cmUILineInvitationToThemPrefab;
    [SerializeField] private GameObject cmUILineTheirTurnPrefab;
    [SerializeField] private GameObject cmUILineDeclinedPrefab;
    [SerializeField] private GameObject cmUILineExpiredPrefab;
    private Pool<CMUILineInvitationToThem> cmUILineInvitationsToThemPool;
    private Pool<CMUILineTheirTurn> cmUILineTheirTurnsPool;
    /// <summary>
    /// Declined and expired lines share the CMUILine type but come from separate prefabs and pools.
    /// </summary>
    private Pool<CMUILine> cmUILineDeclinedsPool;
    private Pool<CMUILine> cmUILineExpiredsPool;

    public static CMMSWTheirTurn Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        cmUILineInvitationsToThemPool = new Pool<CMUILineInvitationToThem>(cmUILineInvitationToThemPrefab, transform);
        cmUILineTheirTurnsPool = new Pool<CMUILineTheirTurn>(cmUILineTheirTurnPrefab, transform);
        cmUILineDeclinedsPool = new Pool<CMUILine>(cmUILineDeclinedPrefab, transform);
        cmUILineExpiredsPool = new Pool<CMUILine>(cmUILineExpiredPrefab, transform);
    }

    public void Refresh()
    {
        List<TradiBattleResponseData> invitationsToThem = TradiBattlesController.Instance.InvitationsToThem;
        List<TradiBattleResponseData> theirTurn = TradiBattlesController.Instance.TheirTurn;
        List<TradiBattleResponseData> declined = TradiBattlesController.Instance.Declined;
        List<TradiBattleResponseData> expired = TradiBattlesController.Instance.Expired;

        Debug.Log("COUNT InvitationsToThems: " + invitationsToThem.Count + " ...TheirTurns: " + theirTurn.Count + " ...Declined: " + declined.Count + " ...Expired: " + expired.Count);

        // The panel is hidden only when all four lists are empty; the pools are still put to sleep
        // after this.
        if (invitationsToThem.Count == 0 && theirTurn.Count == 0 && declined.Count == 0 && expired.Count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        cmUILineInvitationsToThemPool.PutAllToSleep();
        cmUILineTheirTurnsPool.PutAllToSleep();
        cmUILineDeclinedsPool.PutAllToSleep();
        cmUILineExpiredsPool.PutAllToSleep();

        // Counts of 2 invitations, 1 their-turn, 0 declined and 1 expired give positions 0 and 1,
        // then 2, then 3.
        int j = 0;
        for (int i = 0; i < invitationsToThem.Count; i++)
        {
            cmUILineInvitationsToThemPool.WakeUpNext().WakeUp(invitationsToThem[i], j++);
        }

        for (int i = 0; i < theirTurn.Count; i++)
        {
            cmUILineTheirTurnsPool.WakeUpNext().WakeUp(theirTurn[i], j++);
        }

        for (int i = 0; i < declined.Count; i++)
        {
            cmUILineDeclinedsPool.WakeUpNext().WakeUp(declined[i], j++);
        }

        for (int i = 0; i < expired.Count; i++)
        {
            cmUILineExpiredsPool.WakeUpNext().WakeUp(expired[i], j++);
        }
    }
}
