/*
 * Runs a chain of requests against the server connection, each one started from the previous
 * success callback. The order is register or authenticate, then score, then missions if any are
 * available, then start and reward for the first mission. The token from register or auth becomes
 * secretKey for every later request. Failures are only logged, so any failed step ends the chain.
 */
using dk.Taltalio.WeltezaServers;
using UnityEngine;

public class TestWeltezaServersConnection : MonoBehaviour
{
	/// <summary>
	/// Try sending the requests:
	/// register
	/// authentification
	/// score
	/// missions
	/// {get missions for now on your own}
	/// start mission
	/// reward
	/// </summary>
	[SerializeField] WeltezaServersConnection conn;

	//Credentials required to make the request
	string secretKey;				//acquired upon register / authentification

	/// <summary>
	/// Set only from the first entry of a non-empty missions response; the start and reward
	/// requests both send it.
	/// </summary>
	string missionID;				//must have a mission for this to be aquired

	[SerializeField] string playerID =			"7194B5FF-DE6E-4D09-8B17-036F5A059974";
	[SerializeField] float score =				4.0f;
	[SerializeField] bool shouldRegister =		true;				//set to false if you want authentification
	[SerializeField] bool update =				true;				//set to false if you want to send a registration request
	[SerializeField] bool skipCaptcha =			true;
	[SerializeField] bool debug =				true;

	void Start()
	{
		// With skipCaptcha, a fixed captcha string is sent at once; otherwise nothing is sent
		// until other code calls RegisterOrAuthenticate.
		if(skipCaptcha)
		{
			RegisterOrAuthenticate("something");
		}
	}
	
	public void RegisterOrAuthenticate(string captcha)
	{
		// Register is sent when either shouldRegister or update is true; authentication is sent
		// only when both are false.
		if(shouldRegister || update)
		{
			if(debug)
				Debug.Log("Sending register request");

			// secretKey is null on the first call and holds the last received token on any later
			// call.
			ARequest request = new RegisterRequest(playerID, "test@studio.example", true, "DK", captcha, secretKey, update);
			conn.WeltezaServersRequest(request, ERequestDataType.register, ERequestType.POST, OnResponseReceived, OnResponseFail);
		}
		else
		{
			if(debug)
				Debug.Log("Sending authentification request");

			ARequest request = new AuthRequest(playerID, captcha);
			conn.WeltezaServersRequest(request, ERequestDataType.auth, ERequestType.POST, OnResponseReceived, OnResponseFail);
		}
	}

	void OnResponseReceived(AResponse response, ERequestDataType dataType)
	{
		switch(dataType)
		{
			case ERequestDataType.register:
				if(debug)
					Debug.Log("Received registration response " + ((RegisterResponse)response).Token + " " + ((RegisterResponse)response).Expires);

				//start request for missions
				secretKey = ((RegisterResponse)response).Token;

			if(debug)
				Debug.Log("Sending score request");

				// The score request carries the token just stored; this branch and the auth branch
				// differ only in the response type they read.
				conn.WeltezaServersRequest(new ScoreRequest(playerID, score, 20f, 2f, secretKey), ERequestDataType.score, ERequestType.POST, OnResponseReceived, OnResponseFail);

				break;

			case ERequestDataType.auth: 
				if(debug)
					Debug.Log("Received authentification response " + ((AuthResponse)response).Token + " " + ((AuthResponse)response).Expires);

				//start request for missions
				secretKey = ((AuthResponse)response).Token;

				if(debug)
					Debug.Log("Sending score request");

				conn.WeltezaServersRequest(new ScoreRequest(playerID, score, 20f, 2f, secretKey), ERequestDataType.score, ERequestType.POST, OnResponseReceived, OnResponseFail);

				break;	
			
			case ERequestDataType.score:

				if(debug)
					Debug.Log("Rceived score response " + ((ScoreResponse)response).AvailableMissions);

				// The chain continues only when the server reports available missions; otherwise
				// it stops here.
				if(((ScoreResponse)response).AvailableMissions)
				{
					if(debug)
						Debug.Log("Sending missions request");

					ARequest missionsRequest = new MissionRequest(playerID, secretKey);
					conn.WeltezaServersRequest(missionsRequest, ERequestDataType.mission, ERequestType.GET, OnResponseReceived, OnResponseFail);
				}

				break;
			case ERequestDataType.mission:
				if(debug)
				{
					Debug.Log("Received missions response " + ((MissionResponse)response).Missions.Count);
					foreach(var mission in ((MissionResponse)response).Missions)
					{
						Debug.Log("\tReceive mission " + mission.missionID + " | " + mission.title + " | " + mission.description);
						foreach(var rew in mission.rewards)
						{
							Debug.Log("\t\t With reward " + rew.type + " " + rew.amount);
						}
					}
				}

				// An empty missions list ends the chain without a start request.
				if(((MissionResponse)response).Missions.Count > 0)
				{
					if(debug)
						Debug.Log("Sending start mission request");

					missionID = ((MissionResponse)response).Missions[0].missionID;

					ARequest start = new StartRequest(playerID, missionID, secretKey);
					conn.WeltezaServersRequest(start, ERequestDataType.start, ERequestType.GET, OnResponseReceived, OnResponseFail);
				}
				break;
			// The start response is not read: FormatResponse has no start case and returns null.
			// The connection also delivers start here even when the request failed, so a reward
			// request always follows a start request.
			case ERequestDataType.start:
				if(debug)
					Debug.Log("Receive empty  start response");
				
				if(debug)
					Debug.Log("Sending reward request");

				ARequest reward = new RewardRequest(playerID, missionID, secretKey);
				conn.WeltezaServersRequest(reward, ERequestDataType.reward, ERequestType.GET, OnResponseReceived, OnResponseFail);
				break;

			// This is the last step; the reward list is only logged.
			case ERequestDataType.reward:
				if(debug)
				{
					Debug.Log("Received rewrads response " + ((RewardResponse)response).Rewards.Count);
					foreach(var rew in ((RewardResponse)response).Rewards)
					{
						Debug.Log("\t received reward " + rew.missionID + " " + rew.missionStatus);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Every branch only logs, with no retry, so the chain ends at the failing step; start failures
	/// never arrive here.
	/// </summary>
	void OnResponseFail(string error, ERequestDataType dataType)
	{
		switch(dataType)
		{
			case ERequestDataType.register:
				Debug.Log(dataType + " " + error);
				break;
			
			case ERequestDataType.auth: 
				Debug.Log(dataType + " " + error);
				break;	
			
			case ERequestDataType.score:
				Debug.Log(dataType + " " + error);
				break;

			case ERequestDataType.mission:
				Debug.Log(dataType + " " + error);
				break;
			
			case ERequestDataType.reward:
				Debug.Log(dataType + " " + error);
				break;

			case ERequestDataType.start:
				Debug.Log(dataType + " " + error);
				break;
		}
	}
}
