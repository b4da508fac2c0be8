/*
 * Drives the conversion character through its state machine for each step of the conversion flow.
 * Most entry points first store one target state in the speech bubble router chain state. They
 * then switch to the touch-me entry state, or to the awake state when the character's object is
 * inactive. BackToTouchMeMode, JumpToSelectMission and ConversionEnded switch straight to a fixed
 * state without touching the router.
 */
using System;
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.UI;
using Vectrosity;
using Random = UnityEngine.Random;
using MStates;

public class ConversionCharacter : MonoBehaviour
{
    public static ConversionCharacter Instance { get; private set; }
    
    void Awake()
    {
        Instance = this;
        // The character starts hidden, so the first request after startup takes the awakeState
        // branch rather than enterTouchMeMode.
        this.gameObject.SetActive(false);
    }
    
    [SerializeField] private StateSwitcher stateSwitcher;
    [SerializeField] private State
        awakeState,
        askForEmailAndBirthday,
        enterTouchMeMode,
        backToTouchMeMode,
        startCaptcha,
        startMission,
        jumpToSelectMission,
        jumpToVisitWelteza,
        exitTouchMeMode;
    
    [SerializeField] private ChainState speechBubbleRouterChainState;

    public void AskForEmailAndBirthday() {
        // Marks the user for registration so that the next CaptchaCompleted in
        // JalranoConversionController registers instead of authenticating.
        UserDataController.Instance.Data.TryRegisterNextTime = true;
        // A new one-element array replaces any target left by an earlier request, so only the
        // latest requested step is routed to.
        this.speechBubbleRouterChainState.StatesToSwitchTo = new State[] {this.askForEmailAndBirthday};
        if (this.gameObject.activeInHierarchy)
            this.stateSwitcher.SetState(this.enterTouchMeMode);
        else
            this.stateSwitcher.SetState(this.awakeState);
    }
    
    public void BackToTouchMeMode()
    {
        this.stateSwitcher.SetState(this.backToTouchMeMode);
    }
    
    public void StartCaptchaMode()
    {
        Debug.Log("StartCaptcha");
        this.speechBubbleRouterChainState.StatesToSwitchTo = new State[] {this.startCaptcha};
        if (this.gameObject.activeInHierarchy)
            this.stateSwitcher.SetState(this.enterTouchMeMode);
        else
            this.stateSwitcher.SetState(this.awakeState);
    }
    
    public void JumpToVisitWelteza()
    {
        Debug.Log("JUMPStart VISIT");
        this.speechBubbleRouterChainState.StatesToSwitchTo = new State[] {this.jumpToVisitWelteza};
        if (this.gameObject.activeInHierarchy)
            this.stateSwitcher.SetState(this.enterTouchMeMode);
        else
            this.stateSwitcher.SetState(this.awakeState);
    }
    
    /// <summary>
    /// Unlike the other jump methods, this sets no router target and does not check whether the
    /// object is active.
    /// </summary>
    public void JumpToSelectMission() {
        Debug.Log("JUMPStart MISSIONMODE");
        this.stateSwitcher.SetState(this.jumpToSelectMission);
    }

    public void StartSelectMission() {
        Debug.Log("START MISSIONMODE");
        this.speechBubbleRouterChainState.StatesToSwitchTo = new State[] {this.startMission};
        if (this.gameObject.activeInHierarchy)
            this.stateSwitcher.SetState(this.enterTouchMeMode);
        else
            this.stateSwitcher.SetState(this.awakeState);
    }
    
    public void ConversionEnded()
    {
        this.stateSwitcher.SetState(this.exitTouchMeMode);
    }
}
