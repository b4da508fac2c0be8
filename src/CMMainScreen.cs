/*
 * Drives the main screen's refresh cycle. Entering shows the loading overlay, asks the back end
 * for battle updates and marks notifications seen. A successful response runs FrontEndRefresh,
 * which shows queued dialogues, refreshes each panel and hides the overlay; a failed response
 * exits the screens controller instead. Notification updates re-enter the screen only while it is
 * active in the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMMainScreen : CMScreen
{
    public static CMMainScreen Instance { get; private set; }

    [SerializeField]
    private MainScreenLoadingOverlay mainScreenLoadingOverlay;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The received list is ignored; any update just re-enters the screen if it is visible.
        GameSparkNotificationPool.Instance.OnReceivedMessagesUpdate += (List<GameSparkNotification> receivedMessages) =>
        {
            RefreshIfShown();
        };
    }

    public void RefreshIfShown()
    {
        if (gameObject.activeInHierarchy)
        {
            Enter();
        }
    }

    protected override void Enter()
    {
        // The overlay stays up until FrontEndRefresh exits it; on failure it is not exited here.
        mainScreenLoadingOverlay.Enter();
        BackEndController.Instance.UpdateTradiBattles(UpdateTradiBattlesResponse);

        BackEndController.Instance.NotificationsSeen();
    }

    public void FrontEndRefresh()
    {
        // If this shows any dialogue, the controller calls FrontEndRefresh again once its queue
        // empties. That second pass reloads the dialogue lists, and the cycle ends on a pass that
        // shows none.
        CMOverlayDialogueShowersController.Instance.ShowDialogues();
        CMMSWYourTurn.Instance.Refresh();
        CMMSWTheirTurn.Instance.Refresh();
        CMMSWNewBattleFriend.Instance.Refresh();
        CMMSWNewBattleContact.Instance.Refresh();
        CMMSWNewBattleRandomOpponent.Instance.Refresh();
        CMMSWFindPlayerUsernameOrEmail.Instance.Clear();
        CMMSWFindPlayerContactList.Instance.RefreshUI();

        mainScreenLoadingOverlay.Exit();
    }

    private void UpdateTradiBattlesResponse(bool success, List<string> errors)
    {
        if (success)
        {
            Debug.Log("GotBattleUpdates!");

            FrontEndRefresh();
        }
        else
        {
            DebugCollection.List(errors, "CCC answers: Couldn't GetBattleUpdates! ");
            CMScreensController.Instance.Exit();
        }
    }
}
