/*
 * Decides when and how to start the conversion flow, and turns the server's mission list into the
 * right character transition. Activate counts calls and, past the threshold,
 * ShowConversionCharacter takes one of three paths: ask for email and birthday, send the score
 * directly while a key is still valid, or send the character to the captcha path. Underage users
 * get only an analytics event. The captcha choice is kept in a field so that ReceivedMissions can
 * pick the matching character transition later. ReceivedMissions is reached through
 * JalranoConversionController's response chain.
 */
using System;
using System.Collections.Generic;
using dk.Taltalio.WeltezaServers;
using UnityEngine;

public class ConversionActivator : MonoBehaviour
{
    public static ConversionActivator Instance { get; private set; }
    
    void Awake()
    {
        Instance = this;
    }

    [SerializeField] private AskForEmailAndBirthdayAndCountryAndContact askForEmailAndBirthdayAndCountryAndContact;

    /// <summary>
    /// Only daysBetweenOffers is initialised here; currentDay starts at 0.
    /// </summary>
    private int currentDay, daysBetweenOffers = 1;
    /// <summary>
    /// Set by ShowConversionCharacter before the score or captcha path starts, and read back in
    /// ReceivedMissions when the missions arrive.
    /// </summary>
    private bool userAsTakenTheEffortToGoThroughTheCaptcha;

    private bool debug = true;
    
    /// <summary>
    /// With daysBetweenOffers at 1, the first call brings currentDay to 1, which is not above 1,
    /// and the second brings it to 2, which shows the character and resets to 0, so an offer
    /// appears on every second call.
    /// </summary>
    public void Activate() {
        currentDay++;
        if (currentDay > daysBetweenOffers)
        {
            ShowConversionCharacter();
            currentDay = 0;
        }
    }

    private void ShowConversionCharacter() {
        // The email value "notentered" marks a user who has not given an email yet; this check
        // comes before the age check.
        if (UserDataController.Instance.Data.ConversionEmail == "notentered") {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:ConversionStart:AskForEmail&Age");
            
            if(debug) Debug.Log("ConversionStart:AskForEmail&Age");
            
            ConversionCharacter.Instance.AskForEmailAndBirthday();
            this.askForEmailAndBirthdayAndCountryAndContact.Setup();
            Debug.Log("AskForEmail&Age");
        } else if(this.IsUserAdult()) {
            // A key expiring in the future lets the flow skip the captcha and go straight to
            // SendScore, whose response chain ends in ReceivedMissions.
            if (UserDataController.Instance.Data.KeyExpiration > DateTime.Now)
            {
                if(debug) Debug.Log("ConversionStart:NoCaptcha");
                
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:ConversionStart:NoCaptcha");
                this.userAsTakenTheEffortToGoThroughTheCaptcha = false;
                JalranoConversionController.Instance.SendScore();
            }
            else
            {
                if(debug) Debug.Log("ConversionStart:Captcha");
                
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:ConversionStart:Captcha");
                this.userAsTakenTheEffortToGoThroughTheCaptcha = true;
                ConversionCharacter.Instance.JumpToVisitWelteza();
            }
        } else {
            if (debug) Debug.Log("ConversionStart:Underage");
                
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:ConversionStart:Underage");
        }
    }

    private bool IsUserAdult() {
        // Adult when the birthday is on or before the date exactly 18 years ago; on the 18th
        // birthday the difference is zero, which counts as adult.
        return (DateTime.Today.AddYears(-18) - UserDataController.Instance.Data.Birthday) >= TimeSpan.Zero;
    }

    public void ReceivedMissions(List<MissionContainer> missionContainers) {
        if (debug && missionContainers != null)
        {
            DebugCollection.List(missionContainers);
        }

        // Null arrives from JalranoConversionController when no missions are available or a
        // request failed.
        if (missionContainers == null || missionContainers.Count == 0) {
            
            if (this.userAsTakenTheEffortToGoThroughTheCaptcha) {
                if(debug) Debug.Log("No missions in missionContainers && userAsTakenTheEffortToGoThroughTheCaptcha -> Visit Welteza");
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:NoMissions");
                ConversionCharacter.Instance.JumpToVisitWelteza();
            } else { 
                if(debug) Debug.Log("No missions in missionContainers && !userAsTakenTheEffortToGoThroughTheCaptcha -> DO NOTHING");
            }
        } else {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Conversion:Missions");
            if (this.userAsTakenTheEffortToGoThroughTheCaptcha) {
                
                if(debug) Debug.Log(missionContainers.Count + " missions && userAsTakenTheEffortToGoThroughTheCaptcha -> JumpToSelectMission");
                
                ConversionCharacter.Instance.JumpToSelectMission();
            } else {
                
                if(debug) Debug.Log(missionContainers.Count + " missions && !userAsTakenTheEffortToGoThroughTheCaptcha -> StartSelectMission");
                ConversionCharacter.Instance.StartSelectMission();
            }

            // Buttons are created for every received mission after the character transition is
            // chosen, whichever way the flag is set.
            ConversionOfferButtonsController.Instance.Create(missionContainers);
        }
    }
}
