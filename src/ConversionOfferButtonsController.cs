/*
 * Keeps a pool of offer buttons and fills them from a mission list. Create hides every pooled
 * button and resets the index, then fills one button per mission, instantiating new ones only when
 * the pool runs out, so buttons are reused across calls and extras stay hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.WeltezaServers;

public class ConversionOfferButtonsController : MonoBehaviour 
{
    [SerializeField] private GameObject conversionOfferButtonPrefab;
    [SerializeField] private Transform parentTransform;

    private List<ConversionOfferButton> conversionOfferButtons = new List<ConversionOfferButton>();

    private int currentIndex;

    private static ConversionOfferButtonsController instance;
    public static ConversionOfferButtonsController Instance { get { return instance; }}
    

    void Awake() 
    {
        instance = this;
    }
	
    /// <summary>
    /// A null list throws here.
    /// </summary>
    public void Create(List<MissionContainer> missionContainers)
    {
        Reset();
        foreach(MissionContainer missionContainer in missionContainers)
        {
            Create(missionContainer);
        }
    }

    /// <summary>
    /// Hidden buttons stay in the pool for the next Create call.
    /// </summary>
    void Reset()
    {
        foreach(ConversionOfferButton button in conversionOfferButtons)
        {
            button.gameObject.SetActive(false);
        }

        currentIndex = 0;
    }

    void Create(MissionContainer missionContainer)
    {
        // Example: with 3 pooled buttons and 5 missions, the 4th and 5th missions each create a
        // new button.
        if(currentIndex >= conversionOfferButtons.Count)
        {
            CreateNew();
        }

        conversionOfferButtons[currentIndex].FillIn(missionContainer);
        currentIndex++;
    }

    void CreateNew()
    {
        Debug.Log("CreateNew");

        ConversionOfferButton newButton = Instantiate(conversionOfferButtonPrefab, Vector3.zero, Quaternion.identity).GetComponent<ConversionOfferButton>();
        newButton.Initialize(parentTransform);
        conversionOfferButtons.Add(newButton);
    }
}
