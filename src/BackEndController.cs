/*
 * Wraps the GameSparks backend requests the game uses: login, user name recovery, registration
 * with email confirmation, battle events, contact lookup and notification acknowledgement. Each
 * public method builds a request and sends it asynchronously. The response handler then either
 * updates shared singletons (UserDataController, the market data loader and saver,
 * TradiBattlesController) or reports back through caller-supplied callbacks, usually a success
 * flag plus the backend's error strings. Callers reach the component through the static Instance,
 * which exists only after Unity has run Awake. Most battle methods are fire-and-forget: their
 * outcome is only logged.
 */
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using System;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using MiniJSON;
using UnityEngine.Networking;
using System.Text;
using GameSparks.RT;
using dk.Taltalio.WeltezaServers;

public class BackEndController : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it is null until this component has awoken; if several instances
	/// exist, the last one to wake replaces the earlier ones.
	/// </summary>
	public static BackEndController Instance {
		get;
		private set;
	}
	
	/// <summary>
	/// Popup shown by both login methods when any backend error message contains "Player already
	/// logged in!".
	/// </summary>
	[SerializeField]
	private LoggedInOnOtherDeviceError loggedInOnOtherDeviceError;

	private void Awake() {
		Instance = this;
	}

	#region login
	/// <summary>
	/// Logs in with stored credentials and decides whether the local or the remote profile wins.
	/// The remote profile replaces local data only when its net worth is strictly higher and its
	/// completed tutorials include "IntroTutorial24"; in every other case the local profile and
	/// market data are uploaded instead. For example, remote 500 against local 500 keeps the local
	/// data. A successful login calls back with (true, null) whichever side wins, and only then
	/// registers the device for push.
	/// </summary>
	public void AutoLogIn(string userName, string password, Action<bool, List<string>> callback, int timeOut = 10) {
		new AuthenticationRequest()
			.SetUserName(userName)
			.SetPassword(password)
			.Send(delegate(AuthenticationResponse response) {
			if (!response.HasErrors) {
				Debug.Log("Player Authenticated...");
				UserDataController.Instance.IsUserLoggedIn = true;
				// The same JSON is parsed twice: MiniJSON first, only to read the "version" key,
				// then JsonUtility into the typed class once that version is recognised.
				GSData scriptData = response.ScriptData.GetGSData("responseData");
					Debug.Log("ResponseData: " + scriptData);
					Debug.Log("ResponseDataJSON: " + scriptData.JSON);
					Dictionary<string, object> onlineDataDictionary = (Dictionary<string, object>)Json.Deserialize(scriptData.JSON);
					string version = (string)onlineDataDictionary["version"];
					// "UserDataVersion1" is the only remote format understood; any other version
					// falls through and local data is uploaded.
					if (String.Equals(version, "UserDataVersion1")) {
						UserDataVersion1 onlineUserData = JsonUtility.FromJson<UserDataVersion1>(scriptData.JSON);
						if (onlineUserData.OfficeWorldDollarsNetWorth > UserDataController.Instance.Data.OfficeWorldDollarsNetWorth) {
							// A richer remote profile is still ignored until this tutorial id is
							// recorded in it, so local progress is pushed up instead.
							if (!onlineUserData.CompletedTutorialIDs.Contains("IntroTutorial24")) {
								Debug.Log("REMOTE data is better! BUUUUUT TUTORIAL NOT COMPLETED");
								UserDataController.Instance.Save(false);
								BackEndMarketDataSaver.Instance.Save();
							} else {
								Debug.Log("REMOTE data is better!");
								// Remote user data is applied first, then market data is loaded
								// from the backend, so the two stay paired.
								UserDataController.Instance.AutoLogInDataOverwrite(onlineUserData);
								BackEndMarketDataLoader.Instance.Load();
							}
						} else {
							Debug.Log("LOCAL data is better!");
							UserDataController.Instance.Save(false);
							BackEndMarketDataSaver.Instance.Save();
						}
					} else {
						Debug.Log("Can't read version from remote data! Using LOCAL instead!");
						UserDataController.Instance.Save(false);
						BackEndMarketDataSaver.Instance.Save();
					}
				// The push registration passes a null handler, so its success or failure never
				// reaches this code.
				callback.Invoke(true, null);
					new PushRegistrationRequest()
						.SetPushId(NotificationHandler.Instance.DeviceToken)
						.Send(null);
				} else {
					Debug.Log("Error Authenticating Player. " + response.Errors.JSON);
					UserDataController.Instance.IsUserLoggedIn = false;
				// Every value in the error dictionary is cast to string and handed to the caller
				// as is; the logged-in-elsewhere check is a substring match over those values.
				List<string> errorList = response.Errors.BaseData.Values.Cast<string>().ToList();
				if (errorList.Exists(e => e.Contains("Player already logged in!"))) {
					loggedInOnOtherDeviceError.Show();
				}
				callback.Invoke(false, errorList);
			}
		}, timeOut);
	}

	/// <summary>
	/// Unlike AutoLogIn, a recognised remote profile always overwrites local data, with no net
	/// worth or tutorial comparison. The password is kept in LocalOnlyData only after
	/// authentication succeeds. Push registration is sent after any successful authentication,
	/// including when the remote version is unreadable.
	/// </summary>
	public void ManualLogIn(string userName, string password, Action<bool, List<string>> callback, int timeOut = 10) {
		Debug.Log("ManualLogIn...");
		new AuthenticationRequest()
			.SetUserName(userName)
			.SetPassword(password)
			.Send(delegate(AuthenticationResponse response) {
				if (!response.HasErrors) {
					Debug.Log("Player Authenticated...");
					UserDataController.Instance.IsUserLoggedIn = true;
					// Remembered locally so that later requests reading LocalOnlyData, such as
					// RegisterUser, reuse the credentials that just worked.
					UserDataController.Instance.LocalOnlyData.GameSparksPassword = password;
					GSData scriptData = response.ScriptData.GetGSData("responseData");
					Debug.Log("ResponseData: " + scriptData);
					Debug.Log("ResponseDataJSON: " + scriptData.JSON);
					Dictionary<string, object> onlineDataDictionary = (Dictionary<string, object>)Json.Deserialize(scriptData.JSON);
					string version = (string)onlineDataDictionary["version"];
					if (String.Equals(version, "UserDataVersion1")) {
						UserDataVersion1 onlineUserData = JsonUtility.FromJson<UserDataVersion1>(scriptData.JSON);
						Debug.Log("ManualLogInDataOverwrite");
						UserDataController.Instance.ManualLogInDataOverwrite(onlineUserData);
						BackEndMarketDataLoader.Instance.Load();
						callback.Invoke(true, null);
					} else {
						// The user is treated as logged out again even though the backend accepted
						// the credentials, because no usable profile came back.
						Debug.Log("Can't read version from remote data!  Throwing error!");
						UserDataController.Instance.IsUserLoggedIn = false;
						callback(false, new List<string>() { "Can't read version" });
					}
					new PushRegistrationRequest()
						.SetPushId(NotificationHandler.Instance.DeviceToken)
						.Send(null);
				} else {
					Debug.Log("Error Authenticating Player. " + response.Errors.JSON);
					UserDataController.Instance.IsUserLoggedIn = false;
					List<string> errorList = response.Errors.BaseData.Values.Cast<string>().ToList();
					if (errorList.Exists(e => e.Contains("Player already logged in!"))) {
						loggedInOnOtherDeviceError.Show();
					}
					callback.Invoke(false, errorList);
				}
			}, timeOut);
	}

	/// <summary>
	/// Runs a username recovery action through an authentication request with empty credentials.
	/// The outcome is read from the script data alone, without checking HasErrors; the callback
	/// gets null when no script data returned.
	/// </summary>
	public void GetUserNameFromEmail(string email, Action<string> callback, int timeOut = 10) {
		GSRequestData data = new GSRequestData();
		data.AddString("action", "usernameRecoveryRequest");
		data.AddString("email", email);
		new AuthenticationRequest()
			.SetUserName(string.Empty)
			.SetPassword(string.Empty)
			.SetScriptData(data)
			.Send(delegate(AuthenticationResponse response) {
				if ((response.ScriptData) == null) {
					Debug.Log("Cannot get user name!");
					callback(null);
				} else {
					string userName = response.ScriptData.GetString("userName");
					Debug.Log("Got user name: " + userName);
					callback(userName);
				}
			}, timeOut);
	}
	#endregion

	#region RegisterNewUser

	/// <summary>
	/// The callback receives the server's "uniqueness" flag, or null when the request failed, so
	/// callers can tell a failed check apart from either answer.
	/// </summary>
	public void IsNameAlreadyInUse(string userName, Action<bool?> callback, int timeOut = 10) {
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.CheckUniquiness.ToString())
			.SetEventAttribute("uniqueFieldName", "userName")
			.SetEventAttribute("fieldValue", userName)
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					GSData scriptData = response.ScriptData;
					Debug.Log("Is userName unique? " + scriptData.GetBoolean("uniqueness"));
					callback(scriptData.GetBoolean("uniqueness"));
				} else {
					Debug.Log("Error checking field userName uniquiness " + response.Errors.JSON);
					callback(null);
				}
			}, timeOut);
	}

	/// <summary>
	/// Same check as IsNameAlreadyInUse, with "email" as the field name.
	/// </summary>
	public void IsEmailAlreadyInUse(string email, Action<bool?> callback, int timeOut = 10) {
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.CheckUniquiness.ToString())
			.SetEventAttribute("uniqueFieldName", "email")
			.SetEventAttribute("fieldValue", email)
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					GSData scriptData = response.ScriptData;
					Debug.Log("Is email unique? " + scriptData.GetBoolean("uniqueness"));
					callback(scriptData.GetBoolean("uniqueness"));
				} else {
					Debug.Log("Error checking field email uniquiness " + response.Errors.JSON);
					callback(null);
				}
			}, timeOut);
	}

	/// <summary>
	/// Registers the current profile: the stored user name serves as both display name and login
	/// name, the password comes from LocalOnlyData, and the full profile JSON goes along as
	/// profileData. On success the returned user id is written into Data.GameSparksID, but nothing
	/// is saved here.
	/// </summary>
	public void RegisterUser(Action<bool, List<string>> callback, int timeOut = 10) {
		Debug.Log("RegisterUser");
		GSRequestData data = new GSRequestData();
		data.Add("profileData", UserDataController.Instance.DataAsJSON);
		Debug.Log("StartCreate Request");
		Debug.Log(UserDataController.Instance.Data.GameSparksUserName);
		Debug.Log(UserDataController.Instance.Data.GameSparksUserName);
		new RegistrationRequest()
			.SetDisplayName(UserDataController.Instance.Data.GameSparksUserName)
			.SetPassword(UserDataController.Instance.LocalOnlyData.GameSparksPassword)
			.SetUserName(UserDataController.Instance.Data.GameSparksUserName)
			.SetScriptData(data)
			.Send(delegate(RegistrationResponse response) {
				Debug.Log("It`s response");
				if (!response.HasErrors) {
					Debug.Log("SUCCESS Registering Player!");
					UserDataController.Instance.Data.GameSparksID = response.UserId;
					Debug.Log(UserDataController.Instance.Data.GameSparksID + "  " + response.UserId);
					callback(true, null);
				} else {
					Debug.Log("Error Registering Player. GameSpark error message: " + response.Errors.JSON);
					callback(false, response.Errors.BaseData.Values.Cast<string>().ToList());
				}

			}, timeOut);
		// Logged as soon as Send returns, usually before the response handler runs.
		Debug.Log("Done request");
	}

	/// <summary>
	/// Starts email confirmation through an authentication request that carries the user name, an
	/// empty password and the profile JSON. Errors containing "UNRECOGNISED" are dropped before
	/// judging the outcome. For example, a response whose only error value is "UNRECOGNISED" leaves
	/// an empty list, counts as success and marks the user logged in.
	/// </summary>
	public void RegisterEmail(Action<bool, List<string>> callback, int timeOut = 10) {
		GSRequestData data = new GSRequestData();
		data.AddString("action", "startConfirmEmail");
		data.AddString("email", UserDataController.Instance.Data.GameSparksEmail);
		data.Add("profileData", UserDataController.Instance.DataAsJSON);
		new AuthenticationRequest()
			.SetUserName(UserDataController.Instance.Data.GameSparksUserName)
			.SetPassword(string.Empty)
			.SetScriptData(data)
			.Send(delegate(AuthenticationResponse response) {
				List<string> errorList = response.Errors.BaseData.Values.Cast<string>().ToList();
				errorList.RemoveAll(e => e.Contains("UNRECOGNISED"));
				if (errorList.Count == 0) {
					Debug.Log("SUCCESS Registering EMAIL!");
					Debug.Log("Email registered: " + response.ScriptData.GetString("status"));
					UserDataController.Instance.IsUserLoggedIn = true;
					callback(true, null);
				} else {
					Debug.Log("Error Registering EMAIL. GameSpark error message: " + response.Errors.JSON);
					callback(false, errorList);
				}

			}, timeOut);
	}

	/// <summary>
	/// Sends a resend event with no attributes, so the server has to work out the recipient from
	/// the current session.
	/// </summary>
	public void ResendConfirmationEmail(Action<bool, List<string>> callback, int timeOut = 10) {
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.ResendEmailConfirmation.ToString())
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("ConfirmationEmail successfully resent!");
					callback(true, null);
				} else {
					Debug.Log("ConfirmationEmail resending ERRORS: " + response.Errors.JSON);
					callback(false, response.Errors.BaseData.Values.Cast<string>().ToList());
				}
			}, timeOut);
	}
	#endregion

	#region save
	/// <summary>
	/// Only forwards to BackEndUserDataSaver; that saver decides what is uploaded.
	/// </summary>
	public void Save() {
		BackEndUserDataSaver.Instance.Save();
	}

	/// <summary>
	/// The first callback argument says whether the request succeeded, not whether the email is
	/// confirmed. The third passes the server's isConfirmed value unchanged, which may be null, and
	/// is false after a failed request. Only a confirmed true advances the registration step, to
	/// the state where the reward has not yet been given.
	/// </summary>
	public void IsEmailConfirmed(Action<bool, List<string>, bool?> callback, int timeOut = 10) {
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.IsEmailConfirmed.ToString())
			.Send(delegate(LogEventResponse response) {
				bool tempIsEmailConfirmed = true;
				if (!response.HasErrors) {
					bool? isEmailConfirmed = response.ScriptData.GetBoolean("isConfirmed");
					if (isEmailConfirmed.HasValue) {
						if (isEmailConfirmed.Value == tempIsEmailConfirmed) {
							if (isEmailConfirmed.HasValue) {
								UserDataController.Instance.Data.StepReachedInGameSparksRegistration = StepReachedInGameSparksRegistration.EmailConfirmedUserHaveNotGotRewardYet;
							}
						}
					}
					callback(true, null, isEmailConfirmed);
				} else {
					callback(false, response.Errors.BaseData.Values.Cast<string>().ToList(), false);
				}
			}, timeOut);
	}
	#endregion

	#region TradiBattles
	/// <summary>
	/// Challenges a known player by id. An empty default BattleData is sent as the starting state,
	/// and randomMatch is the string "false" because event attributes are sent as text here.
	/// </summary>
	public void CreateTradiBattle(string gameSparksID) {
		string battleDataAsJSON = JsonUtility.ToJson(new BattleData());
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.CreateTradiBattle.ToString())
			.SetEventAttribute("challengerID", gameSparksID)
			.SetEventAttribute("challengerUserName", string.Empty)
			.SetEventAttribute("challengerEmail", string.Empty)
			.SetEventAttribute("battleData", battleDataAsJSON)
			.SetEventAttribute("randomMatch", "false")
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("CreateTradiBattle SUCCESS!");
				} else {
					Debug.Log("CreateTradiBattle ERROR: " + response.Errors.JSON);
				}
			});
	}

	/// <summary>
	/// Uses the same create-battle event as CreateTradiBattle, but fills the email attribute and
	/// leaves the id empty.
	/// </summary>
	public void InviteNewUserByEmail(string emailAddress) {
		Debug.Log("InviteNewUserByEmail? " + emailAddress);
		string battleDataAsJSON = JsonUtility.ToJson(new BattleData());
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.CreateTradiBattle.ToString())
			.SetEventAttribute("challengerID", string.Empty)
			.SetEventAttribute("challengerUserName", string.Empty)
			.SetEventAttribute("challengerEmail", emailAddress)
			.SetEventAttribute("battleData", battleDataAsJSON)
			.SetEventAttribute("randomMatch", "false")
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("InviteNewUserByEmail SUCCESS! " + emailAddress);
				} else {
					Debug.Log("InviteNewUserByEmail ERROR! " + emailAddress + " ERRORs: " + response.Errors.JSON);
				}
			});
	}

	/// <summary>
	/// Each entry under "responseData" is deserialized into TradiBattleResponseData, and the whole
	/// list goes to TradiBattlesController before the callback runs, so the callback sees updated
	/// state. No timeout is passed, so the library default applies.
	/// </summary>
	public void UpdateTradiBattles(Action<bool, List<string>> callback) {
		Debug.Log("UserDataController.Instance.Data.GameSparksID: " + UserDataController.Instance.Data.GameSparksID);
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.TradiBattle.ToString())
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					List<TradiBattleResponseData> tradiBattlesResponseData = new List<TradiBattleResponseData>();
					foreach(var data in response.ScriptData.GetGSDataList("responseData")) {
						tradiBattlesResponseData.Add(JsonUtility.FromJson<TradiBattleResponseData>(data.JSON));
						Debug.Log(data.JSON);
					}
					TradiBattlesController.Instance.UpdateList(tradiBattlesResponseData);
						callback(true, null);
						Debug.Log("UpdateTradiBattles updated successfully! " + response.ScriptData.GetGSDataList("responseData").Count);
				} else {
						callback(false, response.Errors.BaseData.Values.Cast<string>().ToList());
						Debug.Log("Error Receiving tradi battles. " + response.Errors.JSON);
				}

			});
	}

	/// <summary>
	/// Fire-and-forget: the result is only logged and callers get no notification.
	/// </summary>
	public void AcceptTradiBattle(string battleID) {
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.AcceptTradiBattle.ToString())
			.SetEventAttribute("battleID", battleID)
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("AcceptTradiBattle SUCCESS");
				} else {
					Debug.Log("AcceptTradiBattle ERROR: " + response.Errors.JSON);
				}

			});
	}

	/// <summary>
	/// Fire-and-forget like AcceptTradiBattle, under the decline event key.
	/// </summary>
	public void DeclineTradiBattle(string battleID) {
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.DeclineTradiBattle.ToString())
			.SetEventAttribute("battleID", battleID)
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("DeclineTradiBattle SUCCESS");
				} else {
					Debug.Log("DeclineTradiBattle ERROR: " + response.Errors.JSON);
				}

			});
	}

	/// <summary>
	/// The float result is wrapped in TurnResultData and sent as JSON in newResult.
	/// </summary>
	public void FinishMoveTradiBattle(string battleID, float result) {
		Debug.Log("FinishMoveTradiBattle? battleID = " + battleID);
		TurnResultData turnResultData = new TurnResultData(result);
		string turnResultDataAsJSON = JsonUtility.ToJson(turnResultData);
		Debug.Log("FinishMoveTradiBattle? turnResultDataAsJSON = " + turnResultDataAsJSON);
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.FinishTradiBattleMove.ToString())
			.SetEventAttribute("battleID", battleID)
			.SetEventAttribute("newResult", turnResultDataAsJSON)
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("FinishMoveTradiBattle: SUCCESS!");
				} else {
					Debug.Log("FinishMoveTradiBattle: ERRORS " + response.Errors.JSON);
				}

			});
	}

	/// <summary>
	/// Reuses the finish-move event with "{}" as newResult; that empty object is what sets this
	/// call apart from a real move.
	/// </summary>
	public void UserSeenResults(string battleID) {
		Debug.Log("UserSeenResults? battleID = " + battleID);
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.FinishTradiBattleMove.ToString())
			.SetEventAttribute("battleID", battleID)
			.SetEventAttribute("newResult", "{}")
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("UserSeenResults: SUCCESS!");
				} else {
					Debug.Log("UserSeenResults: ERRORS " + response.Errors.JSON);
				}
			});
	}

	/// <summary>
	/// Only reports that a turn began for the battle; no result data goes with it.
	/// </summary>
	public void StartTurn(string battleID) {
		Debug.Log("StartTurn? battleID = " + battleID);
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.TurnStarted.ToString())
			.SetEventAttribute("battleID", battleID)
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("StartTurn: SUCCESS!");
				} else {
					Debug.Log("StartTurn: ERRORS " + response.Errors.JSON);
				}

			});
	}

	/// <summary>
	/// Same payload shape as FinishMoveTradiBattle, but under the MiddleResult key, so it records
	/// an intermediate result rather than ending the move.
	/// </summary>
	public void SendMiddlePoint(string battleID, float result) {
		Debug.Log("SendMiddlePoint? battleID = " + battleID);
		TurnResultData turnResultData = new TurnResultData(result);
		string turnResultDataAsJSON = JsonUtility.ToJson(turnResultData);
		Debug.Log("SendMiddlePoint? turnResultDataAsJSON = " + turnResultDataAsJSON);
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.MiddleResult.ToString())
			.SetEventAttribute("battleID", battleID)
			.SetEventAttribute("newResult", turnResultDataAsJSON)
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("SendMiddlePoint: SUCCESS!");
				} else {
					Debug.Log("SendMiddlePoint: ERRORS " + response.Errors.JSON);
				}

			});
	}
	#endregion

	/// <summary>
	/// Sends the caller's contacts string and returns two lists, the invited or friend emails and
	/// the registered profiles found. On failure only errorCallback runs, with the backend's error
	/// strings.
	/// </summary>
	public void GetSentInvitationsAndFriends(string emailsAsString, Action<List<string>, List<ShortProfileData>> successCallback, Action<List<string>> errorCallback, int timeOut = 10) {
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.SentInvitationsAndFriends.ToString())
			.SetEventAttribute("contacts", emailsAsString)
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					GSData scriptData = response.ScriptData;
					List<GSData> listOfSentInvitationAndFriendEmails = scriptData.GetGSDataList("invitesAndFriends");
					List<string> sentInvitationAndFriendEmails = new List<string>();
					foreach (GSData data in listOfSentInvitationAndFriendEmails) {
						// Each entry is expected to hold a single value, its email, taken as the
						// first dictionary value.
						string invitationEmail = data.BaseData.Values.Cast<string>().ToList()[0];
						// Duplicates are removed and first-seen order kept; entries a, b, a give
						// [a, b].
						if (!sentInvitationAndFriendEmails.Contains(invitationEmail)) {
							sentInvitationAndFriendEmails.Add(invitationEmail);
						}
					}
					DebugCollection.List(sentInvitationAndFriendEmails, "Success getting sent SentInvitationsAndFriends");

					// Each profile entry is deserialized straight into ShortProfileData with
					// JsonUtility.
					List<GSData> listOfFoundRegisteredTradiProfiles = scriptData.GetGSDataList("registeredTradiProfiles");
					List<ShortProfileData> foundRegisteredTradiProfiles = new List<ShortProfileData>();
					foreach (GSData data in listOfFoundRegisteredTradiProfiles) {
						ShortProfileData shortProfileData = JsonUtility.FromJson<ShortProfileData>(data.JSON);
						foundRegisteredTradiProfiles.Add(shortProfileData);
						Debug.Log("Got registeredTradiProfile: " + shortProfileData.GameSparksUserName + " " + data.JSON);
					}

					successCallback(sentInvitationAndFriendEmails, foundRegisteredTradiProfiles);
				} else {
					Debug.Log("Error getting sent SentInvitationsAndFriends: " + response.Errors.JSON);
					errorCallback(response.Errors.BaseData.Values.Cast<string>().ToList());
				}
			}, timeOut);
	}

	/// <summary>
	/// Asks the server to pick the opponent: every challenger attribute is empty and randomMatch is
	/// "true". The chosen challengerID is passed to successCallback even when it is null, so
	/// callers must handle a null id.
	/// </summary>
	public void CreateTradiBattleRandom(Action<string> successCallback, Action<List<string>> errorCallback, int timeOut = 10) {
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.CreateTradiBattle.ToString())
			.SetEventAttribute("challengerID", string.Empty)
			.SetEventAttribute("challengerUserName", string.Empty)
			.SetEventAttribute("challengerEmail", string.Empty)
			.SetEventAttribute("battleData", JsonUtility.ToJson(new BattleData()))
			.SetEventAttribute("randomMatch", "true")
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					GSData scriptData = response.ScriptData;
					string randomChallengerID = scriptData.GetString("challengerID");
					if (randomChallengerID == null) {
						Debug.Log("Success CreateTradiBattleRandom! NULL");
					} else {
						Debug.Log("Success CreateTradiBattleRandom! " + randomChallengerID);
					}
					successCallback(randomChallengerID);
				} else {
					Debug.Log("Error CreateTradiBattleRandom: " + response.Errors.JSON);
					errorCallback(response.Errors.BaseData.Values.Cast<string>().ToList());
				}
			}, timeOut);
	}

	/// <summary>
	/// Fire-and-forget acknowledgement; the result is only logged.
	/// </summary>
	public void NotificationsSeen() {
		new LogEventRequest()
			.SetEventKey(EGameSparksLogEvent.NotificationsSeen.ToString())
			.Send(delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log("Success NotificationsSeen!");
				} else {
					Debug.Log("Error NotificationsSeen: " + response.Errors.JSON);
				}
			});
	}

	public void ManualLogOut() {
	}
}
