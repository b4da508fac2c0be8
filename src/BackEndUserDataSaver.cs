using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using dk.Taltalio.WeltezaServers;

public class BackEndUserDataSaver : MonoBehaviour
{
    private bool isSaving;
    private bool shouldSaveAgianAfterThisSave;
    [SerializeField] private bool debug;
    
    
    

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
        shouldSaveAgianAfterThisSave = true;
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
               
               if (shouldSaveAgianAfterThisSave)
               {
                  shouldSaveAgianAfterThisSave = false;
                  DoSave();
               }
               else
               {
                  isSaving = false;
               }
            }
            else
            {
               DoSave();
            }
         });
   }
}
