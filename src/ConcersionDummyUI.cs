/*
 * Drives a ConversionController through its steps for testing, using one continue button. Start
 * subscribes to the controller's four events, and each handler writes a status line into the text
 * field. OnStateChanged also stores the state, and OnContinueClicked later reads it to choose the
 * controller call for that step. Mission and reward lists arrive through their events and are
 * cleared on each start. A mission step reached before any missions arrive shows a message instead
 * of calling the controller.
 */
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.WeltezaServers;
using UnityEngine;
using UnityEngine.UI;

public class ConcersionDummyUI : MonoBehaviour {
    [SerializeField]
    private GameObject startBtn;
    [SerializeField]
    private GameObject mainPanel;
    [SerializeField]
    private Text text;
    [SerializeField]
    private ConversionController conversionController;

    /// <summary>
    /// Last state reported by the controller; it holds the enum's default value until the first
    /// OnStateChanged arrives.
    /// </summary>
    private EConversionState state;
    private List<WeltezaRewardTableData> rewards;
    private List<MissionContainer> missions;

    private void Awake() {

    }

	// Use this for initialization
	private void Start ()
	{
	    conversionController.OnStateChanged += OnStateChanged;
	    conversionController.OnConversionError += OnConversionError;
	    conversionController.OnRewardReceived += OnRewardReceived;
	    conversionController.OnMissionsReceived += OnMissionsReceived;
	    // The panel starts hidden and only the start button shows, until OnStartClicked swaps the
	    // two.
	    mainPanel.SetActive(false);
	    startBtn.SetActive(true);
	}

    private void OnStateChanged(EConversionState newState) {
        state = newState;
        switch (newState) {
            case EConversionState.captcha:
                text.text = "Generating capthcha";
                break;
            case EConversionState.missions:
                text.text = "Waiting for missions";
                break;
            case EConversionState.register:
                text.text = "Registering";
                break;
            case EConversionState.reward:
                text.text = "Waiting for rewards";
                break;
        }
    }
    private void OnConversionError(EConversionError error) {
        // Joining the enum to a string writes its member name, or its number when the value
        // matches no member.
        text.text = "Error id " + error;
    }
    private void OnRewardReceived(List<WeltezaRewardTableData> reward) {
        rewards = reward;
        if (reward != null) {
            text.text = "Received rewards " + rewards.Count;
        } else {
            text.text = "Received rewards null";
        }
    }

    private void OnMissionsReceived(List<MissionContainer> mission) {
        missions = mission;
        if (missions != null) {
            text.text = "Received missions " + missions.Count;
        } else {
            text.text = "Received missions null";
        }
    }

    public void OnStartClicked() {
        // Clearing both lists before OnStart keeps data from an earlier run from being used at the
        // mission step.
        rewards = null;
        missions = null;
        conversionController.OnStart();
        mainPanel.SetActive(true);
        startBtn.SetActive(false);
    }
	public void OnContinueClicked () {
	    switch (state) {
            case EConversionState.captcha:
                conversionController.OnReceiveCaptcha("Something there");
                break;
            case EConversionState.missions:
                // Only the first received mission is run; a null or empty list leaves the state
                // unchanged and only updates the text.
                if (missions != null && missions.Count > 0) {
                    conversionController.DoMission(missions[0]);
                } else {
                    text.text = "No missions available";
                }
                break;
            case EConversionState.register:
                conversionController.DoRegister("test@mail.example", true, false);
                break;
            case EConversionState.reward:
                // After the reward call the panel closes and the start button returns, so the
                // whole cycle can be run again.
                conversionController.DoReward();
                mainPanel.SetActive( false );
                startBtn.SetActive( true );
                break;
        }
	}
}
