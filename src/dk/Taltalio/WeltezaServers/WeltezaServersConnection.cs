using System.Collections;
using System.Collections.Generic;
using dk.Taltalio.WeltezaServers;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
	/// <summary>
	/// This class represents a connection to a welteza service, copy it for future implementation
	/// as all welteza service games will most probably have this class.
	/// </summary>

	public class WeltezaServersConnection : MonoBehaviour 
	{
		public delegate void OnResponseReceived(AResponse response, ERequestDataType dataType);
		public delegate void OnResponseFail(string error, ERequestDataType dataType);

		public void WeltezaServersRequest(ARequest request, ERequestDataType dataType, ERequestType requestType, OnResponseReceived successCallback, OnResponseFail errorCallback)
		{
			// A null request is logged and dropped, and neither callback runs.
			if(request == null)
			{
				Debug.LogError("Request can not be null, request type: " + dataType + " " + requestType);
				return;
			}

			StartCoroutine(WaitForResponse(request.FormatRequest(requestType), dataType, successCallback, errorCallback));
		}
			
		IEnumerator WaitForResponse(WWW www, ERequestDataType dataType, OnResponseReceived successCallback, OnResponseFail errorCallback)
		{
			yield return www;

			// Start requests always take the success path, even on error, and FormatResponse has
			// no start case, so their callback receives null.
			if (www.error == null || dataType == ERequestDataType.start)
			{
				if(successCallback != null)
				{
					successCallback(AResponse.FormatResponse(www, dataType), dataType);
				}
			}
			else
			{
				if(errorCallback != null)
				{
					// The warning is logged only when an error callback exists.
					Debug.LogWarning("WWW Request " + dataType + " Error: " + www.error);
					errorCallback(www.error, dataType);
				}
			}
		}
	}
}
