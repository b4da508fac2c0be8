/*
 * Decides, from the registration step and login flag in UserDataController, which single request
 * to send to the backend on each call to CheckBackEndForUpdates: an auto login, an
 * email-confirmation query, or battle and friends updates. After a successful login or a confirmed
 * email, the callbacks call CheckBackEndForUpdates again, so one pass can move through several
 * stages. The only state kept here is whether any login answer has arrived.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;

public class BackEndContinuousCommunicationController : MonoBehaviour
{
   /// <summary>
   /// Only adds Unity log output; it never changes which requests are sent.
   /// </summary>
   [SerializeField] private bool debug;

   /// <summary>
   /// Set by the first login answer, whether it succeeded or not, and never cleared.
   /// </summary>
   private bool initialResponseHasBeenReceived;

   public bool InitialResponseHasBeenReceived => initialResponseHasBeenReceived;

   public static BackEndContinuousCommunicationController Instance
   {
      get;
      private set;
   }
   
   private void Awake()
   {
      Instance = this;
   }

   public void CheckBackEndForUpdates()
   {
      if (debug)
         Debug.Log("CCC: IsUserRegistered? " + UserDataController.Instance.IsUserRegistered + " IsUserNOTLoggedIn? " + !UserDataController.Instance.IsUserLoggedIn);
      
      // IsUserRegistered includes WaitingForEmailConfirmation, so a user in that step who is not
      // logged in takes this login branch, and the email check below runs only once they are
      // logged in. Unregistered users match no branch, so nothing is sent.
      if (UserDataController.Instance.IsUserRegistered
          && !UserDataController.Instance.IsUserLoggedIn)
      {
         // The two AutoLogIn calls differ only in the last argument: 4 before any login answer has
         // arrived, 10 after.
         if(!initialResponseHasBeenReceived)
         {
            if (debug)
               Debug.Log("CCC asks: AutoLogIn (first time)?");
            
            BackEndController.Instance.AutoLogIn(UserDataController.Instance.Data.GameSparksUserName,
               UserDataController.Instance.LocalOnlyData.GameSparksPassword, LogInResponse,
               4);  
         }
         else
         {
            if (debug)
               Debug.Log("CCC asks: AutoLogIn?");
            
            BackEndController.Instance.AutoLogIn(UserDataController.Instance.Data.GameSparksUserName,
               UserDataController.Instance.LocalOnlyData.GameSparksPassword, LogInResponse,
               10);  
         }
      }
      else if (UserDataController.Instance.Data.StepReachedInGameSparksRegistration ==
               StepReachedInGameSparksRegistration.WaitingForEmailConfirmation)
      {
         if (debug)
            Debug.Log("CCC asks: IsEmailConfirmed?");
         
         BackEndController.Instance.IsEmailConfirmed(IsEmailConfirmedResponse, 10);
      }
      else if (UserDataController.Instance.Data.StepReachedInGameSparksRegistration ==
               StepReachedInGameSparksRegistration.EmailConfirmedUserHaveNotGotRewardYet ||
               UserDataController.Instance.Data.StepReachedInGameSparksRegistration ==
               StepReachedInGameSparksRegistration.RegisteredHaveNotSeenMainUIYet ||
               UserDataController.Instance.Data.StepReachedInGameSparksRegistration ==
               StepReachedInGameSparksRegistration.Registered)
      {
         if (debug)
            Debug.Log("CCC asks: Get Update From Server?");
         
         BackEndController.Instance.UpdateTradiBattles(UpdateTradiBattlesResponse);
         // Friends are fetched only until GotFriends is true, while battle updates are requested
         // on every pass through this branch.
         if (!OpponentsTradiProfilesController.Instance.GotFriends)
         {
            if (debug)
               Debug.Log("CCC asks: GetFriends?");
            
            OpponentsTradiProfilesController.Instance.GetFriends(GetFriendsResponse);
         }
      }
   }
   
   private void UpdateTradiBattlesResponse(bool success, List<string> errors)
   {
      if (success)
      {
         if (debug)
            Debug.Log("CCC answers: GotBattleUpdates!");
      }
      else
      {
         if (debug)
            DebugCollection.List(errors, "CCC answers: Couldn't GetBattleUpdates! ");
      }
   }

   private void GetFriendsResponse(bool success, List<string> errors)
   {
      if (success)
      {
         if(debug)
         {
            Debug.Log("CCC answers: GotFriends!");
            OpponentsTradiProfilesController.Instance.DebugDict();
         }
      }
      else
      {
         if (debug)
            DebugCollection.List(errors, "CCC answers: Couldn't GetFriends! ");
      }
   }
   
   private void LogInResponse(bool success, List<string> errors)
   {
      // Set before success is checked, so a failed first attempt also moves later attempts to the
      // call that passes 10.
      initialResponseHasBeenReceived = true;
      
      if (success)
      {
         if(debug)
            Debug.Log("CCC answers: Loggeed in!");
         
         // If IsUserLoggedIn is now true, the re-check moves on to the email or update branch;
         // otherwise it tries the login again.
         CheckBackEndForUpdates();
      }
      else
      {
         if (debug)
            DebugCollection.List(errors, "CCC answers: Couldn't log in! ");
      }
   }

   private void IsEmailConfirmedResponse(bool success, List<string> errors, bool? answer)
   {
      if (success)
      {
         if(debug)
            Debug.Log("CCC answers:  IsEmailConfirmed? " + answer);
         
         // A null answer is treated like false, and nothing more is sent.
         if (answer == true)
         {
            CheckBackEndForUpdates();
         }

         //if answer is false, we just wait 
      }
      else
      {
         if (debug)
            DebugCollection.List(errors, "CCC answers: IsEmailConfirmed? Errors: " + success);
      }
   }
}
