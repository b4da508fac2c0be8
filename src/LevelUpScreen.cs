/*
 * Plays a level-up screen: it opens the window and curtains, starts particles, and fills the texts
 * from the OfficeFloor row whose ID equals the player's level. Show also builds one localized
 * share sentence for both social buttons. A click on this object reverses the window, curtains and
 * particles, then shows the facade up to the unlocked floor and refreshes reputation. Show must
 * run first, because the click only hides and stops what Show started.
 */
using dk.Taltalio.Welteza.DB;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelUpScreen : MonoBehaviour, IPointerClickHandler
{

    [SerializeField]
    private DrawCurtain leftCurtain;
    [SerializeField]
    private DrawCurtain rightCurtain;
    [SerializeField]
    private GameObject levelUpWindow;
    [SerializeField]
    private GameObject button;
    [SerializeField]
    private ImageParticleSystem imageParticleSystem;
    [SerializeField]
    private ReputationParticleSystem reputationParticleSystem;
    [SerializeField]
    private Text playerAppellation;
    [SerializeField]
    private Text floorName;
    [SerializeField]
    private Text floorDesciption;
    [SerializeField]
    private FacebookButton facebookButton;
    [SerializeField]
    private TwitterButton twitterButton;
    [SerializeField]
    private SocialButtons socialButtons;

    public void Show()
    {
        levelUpWindow.SetActive(true);
        button.SetActive(true);
        leftCurtain.DrawIn();
        rightCurtain.DrawIn();
        imageParticleSystem.Play();

        int level = UserDataController.Instance.Data.Level;
        // The integer level is concatenated directly, e.g. level 3 gives "WHERE ID == 3", which
        // SQLite accepts as equality.
        string qry = "SELECT * FROM OfficeFloor WHERE ID == " + level;
        // Index 0 is read directly, so a row for the current level must exist.
        OfficeFloorTableData data = OfficeFloorTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery(qry), true)[0];

        playerAppellation.text = LittleTradersLocalizationFixer.Fix(data.playerAppellation);
        floorName.text = LittleTradersLocalizationFixer.Fix(data.name);
        floorDesciption.text = LittleTradersLocalizationFixer.Fix(data.desciption);

        string socialText = string.Empty;
        // The result is, for example, the localized "leveled up to" phrase plus a space plus the
        // new appellation, each passed through the Arabic fixer when needed.
        socialText += LittleTradersLocalizationFixer.Fix(UITextContainer.Instance.GetUIText("you_leveled_up_to"));
        socialText += " ";
        socialText += LittleTradersLocalizationFixer.Fix(data.playerAppellation);

        // Both buttons get the same text through the chained assignment.
        this.facebookButton.CustomText = this.twitterButton.CustomText = socialText;

        this.socialButtons.SwapIfChinese();
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        levelUpWindow.SetActive(false);
        button.SetActive(false);
        leftCurtain.DrawOut();
        rightCurtain.DrawOut();
        imageParticleSystem.Stop();
        // The 4f is passed on to FacadeController as is, while OpenMarket uses 1f for the same
        // call.
        FacadeController.Instance.ShowUpToCurrentlyUnlockedFloor(4f);
        ReputationController.Instance.Refresh(true);
        reputationParticleSystem.Stop();
    }
}
