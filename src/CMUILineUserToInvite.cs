/*
 * Row for an email address to invite. WakeUp fills and resets it. Invite swaps the button for an
 * invited message, asks the back end to invite that email and removes it from the stored invite
 * list. The row then shrinks away and hides after a short wait.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

using Random = UnityEngine.Random;

public class CMUILineUserToInvite : MonoBehaviour
{
    [SerializeField]
    private Text userNameText;
    [SerializeField]
    private GameObject button;
    [SerializeField]
    private GameObject invitedMess;

    [SerializeField]
    private LayoutElement layoutElement;

    [SerializeField]
    private Image bgImage;

    Color evenBGColor = new Color(0.555f, 0.662f, 0.564f);
    Color unevenBGColor = new Color(0.765f, 0.882f, 0.773f);

    float waitDuration = 0.7f;
    float shrinkDuration = 0.15f;

    public void WakeUp(string email, int index)
    {
        gameObject.SetActive(true);

        // The displayed text is also the email that InputInvite sends and removes.
        userNameText.text = email;

        bgImage.color = (index % 2 == 0) ? evenBGColor : unevenBGColor;

        transform.SetSiblingIndex(2);

        button.SetActive(true);
        invitedMess.SetActive(false);

        layoutElement.minHeight = 30;
    }

    public void InputInvite()
    {
        Debug.Log("InputInvite: " + userNameText.text);
        button.SetActive(false);
        invitedMess.SetActive(true);

        // Hide waits 0.7 s, then tweens the minimum height from 30 to 0 over 0.15 s before
        // deactivating the row.
        StartCoroutine(Hide());

        BackEndController.Instance.InviteNewUserByEmail(userNameText.text);

        List<string> emailsOnUsersToInvite = UserDataController.Instance.Data.EmailsOnUsersToInvite;
        // The list is read, edited and assigned back to the user data.
        emailsOnUsersToInvite.Remove(userNameText.text);
        UserDataController.Instance.Data.EmailsOnUsersToInvite = emailsOnUsersToInvite;
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(waitDuration);

        yield return pTween.To(shrinkDuration, 30f, 0f, delegate (float t)
        {
            layoutElement.minHeight = t;
        });

        gameObject.SetActive(false);
    }

    public void PutToSleep()
    {
        // Stopping the coroutine keeps a pending Hide from running after the row is put away or
        // reused.
        StopAllCoroutines();
        gameObject.SetActive(false);

    }
}
