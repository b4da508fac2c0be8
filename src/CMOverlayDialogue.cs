using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class represents a dialogue box that appears in the game.
/// </summary>
public class CMOverlayDialogue : MonoBehaviour
{
    /// <summary>
    /// The data for the TradiBattle response.
    /// </summary>
    protected TradiBattleResponseData tradiBattleResponseData;

    /// <summary>
    /// The CMOverlayDialoguesShower instance.
    /// </summary>
    protected CMOverlayDialoguesShower cmOverlayDialoguesShower;

    /// <summary>
    /// This method is called when the dialogue box is initialized.
    /// </summary>
    /// <param name="cmOverlayDialoguesShower">The CMOverlayDialoguesShower instance.</param>
    public void Initialize(CMOverlayDialoguesShower cmOverlayDialoguesShower)
    {
        // Required before the dialogue hides itself, since hiding reports back here.
        this.cmOverlayDialoguesShower = cmOverlayDialoguesShower;
    }

    /// <summary>
    /// This method is called when the dialogue box is loaded.
    /// </summary>
    /// <param name="tradiBattleResponseData">The data for the TradiBattle response.</param>
    public virtual void Load(TradiBattleResponseData tradiBattleResponseData)
    {
    }

    /// <summary>
    /// Shows the dialogue box.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides and deactivates the dialogue box and shows the next one.
    /// </summary>
    protected void HideDeactivateShowNext()
    {
        gameObject.SetActive(false);
        // Initialize must have run first; otherwise the shower field is null and this call throws.
        cmOverlayDialoguesShower.Deactivate(this);
        // Runs last, so the next queued dialogue appears only after this one is hidden and
        // released from its shower.
        CMOverlayDialogueShowersController.Instance.ShowNext();
    }
}
