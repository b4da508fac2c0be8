using UnityEngine;

/// <summary>
/// The share buttons of a screen. Facebook and Twitter are not reachable in China, so Chinese
/// players get the other set.
/// </summary>
public class SocialButtons : MonoBehaviour
{
    /// <summary>
    /// Facebook and Twitter.
    /// </summary>
    [SerializeField]
    private GameObject defaultButtons = null;
    [SerializeField]
    private GameObject chineseButtons = null;

    public void SwapIfChinese()
    {
        bool chinese = UserDataController.Instance.Data.Language == Language.Chinese.ToString();
        defaultButtons.SetActive(!chinese);
        chineseButtons.SetActive(chinese);
    }
}
