/*
 * Sends the user's data to the backend as JSON through a save event and allows at most one request
 * in flight. Calls that arrive in the meantime collapse into one follow-up save, and a failed
 * request is sent again after retryDelay until it succeeds.
 */
using System.Collections;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using dk.Taltalio.WeltezaServers;

public class BackEndUserDataSaver : MonoBehaviour
{
    /// <summary>
    /// Stays true from the first send until a send succeeds with no follow-up pending, including
    /// while a retry is waiting.
    /// </summary>
    private bool isSaving;
    private bool shouldSaveAgainAfterThisSave;
    [SerializeField] private bool debug;

    /// <summary>
    /// Seconds to wait before a save that the backend answered with an error is sent again.
    /// </summary>
    private const float retryDelay = 10;
    
    
    

    public static BackEndUserDataSaver Instance
    {
        get;
        private set;
    }
    
    private void Awake()
    {
        Instance = this;
    }

   private void Update()
   {
      if (Input.GetKeyDown(KeyCode.Alpha8))
      {
         Save();
      }
   }

   public void Save()
   {
      if (isSaving)
      {
        // The follow-up reads DataAsJSON at the moment it is sent, so three calls during one
        // request produce a single extra save of the latest data.
        shouldSaveAgainAfterThisSave = true;
        return;
      }

      isSaving = true;
      DoSave();
   }    
   
   private void DoSave()
   {
      new LogEventRequest().SetEventKey(EGameSparksLogEvent.SaveTradiProfile.ToString())
         .SetEventAttribute("tradiProfile", UserDataController.Instance.DataAsJSON)
         .Send((response) =>
         {
            if (!response.HasErrors)
            {
               Debug.Log("Data saved successfully to backend!");
               
               if (shouldSaveAgainAfterThisSave)
               {
                  shouldSaveAgainAfterThisSave = false;
                  DoSave();
               }
               else
               {
                  isSaving = false;
               }
            }
            else
            {
               StartCoroutine(SaveAgainAfterDelay());
            }
         });
   }

   private IEnumerator SaveAgainAfterDelay()
   {
      yield return new WaitForSeconds(retryDelay);
      DoSave();
   }
}
