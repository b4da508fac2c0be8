using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen that announces a newly unlocked feature (a tech unlock).
/// </summary>
public class FeatureUnlockedScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject window = null;
    [SerializeField]
    private Text featureNameText = null;

    /// <summary>
    /// featureName is the TechUnlock row's name, already in the player's language.
    /// </summary>
    public void Show(string featureName)
    {
        featureNameText.text = LittleTradersLocalizationFixer.Fix(featureName);
        window.SetActive(true);
    }
}
