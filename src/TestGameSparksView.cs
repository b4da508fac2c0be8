using System.Collections.Generic;
using System.Text;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Output of the GameSparks test scene: messages as lines in a log text, and the friends and
/// battles lists of the model, one entry's JSON per line.
/// </summary>
public class TestGameSparksView : MonoBehaviour
{
    [SerializeField]
    private TestGameSparksModel model = null;

    [SerializeField]
    private Text logText = null;
    [SerializeField]
    private Text friendsText = null;
    [SerializeField]
    private Text battlesText = null;

    public void ShowError(string message)
    {
        Debug.LogWarning(message);
        AddLine("ERROR: " + message);
    }

    public void ShowDebug(string message)
    {
        Debug.Log(message);
        AddLine(message);
    }

    public void OnLoginSuccess()
    {
        AddLine("Logged in as " + model.UserName + " (" + model.PlayerID + ")");
    }

    public void UpdateFriendsList()
    {
        friendsText.text = ListText(model.Friends);
    }

    public void UpdateBattlesList()
    {
        battlesText.text = ListText(model.Battles);
    }

    private void AddLine(string line)
    {
        logText.text = string.IsNullOrEmpty(logText.text) ? line : logText.text + "\n" + line;
    }

    /// <summary>
    /// A null list (no data in the reply) shows as empty.
    /// </summary>
    private static string ListText(List<GSData> entries)
    {
        if (entries == null)
        {
            return string.Empty;
        }

        StringBuilder text = new StringBuilder();
        foreach (GSData entry in entries)
        {
            if (text.Length > 0)
            {
                text.Append("\n");
            }
            text.Append(entry.JSON);
        }
        return text.ToString();
    }
}
