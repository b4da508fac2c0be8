/*
 * Parses a fixed JSON sample with MiniJSON in Start and logs it. DebugTest walks the resulting
 * dictionary recursively and logs every key and the type of its value. It descends into nested
 * objects and into the object elements of arrays; scalar array elements are not visited.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Class demonstrating the use of the MiniJson class. This class is only for use as example
/// but can be deleted as required.
/// </summary>
public class TestMiniJSON  : MonoBehaviour 
{	
	void Start () 
	{
		
		string jsonStr = @"{ ""missions"":[
				{
					""mission_id"": ""442A1EBC-CF79-480D-93D4-DF230F073A1E"",
					""logo_url"": ""http://.../logo.png"", 
					""title"": ""string"",
					""description"": ""string"", 
					""expires"": ""0.2"",
					""reward"": {
						""type"": ""string in ['COIN']"", 
						""amount"": ""1""
					} 
					}, {
					""mission_id"": ""442A1EBC-CF79-480D-93D4-DF230F073A1E"", 
					""logo_url"": ""http://.../logo.png"", 
					""title"": ""string"",
					""description"": ""string"",
					""expires"": ""0.2"",
					""reward"": { 
						""type"": ""string in ['COIN']"", 
						""amount"": ""1""
					}
				}
				]
			}
		";
		
		// The sample's top level is an object, so the cast yields a dictionary; the next line
		// parses the text a second time for its log.
		var dict = Json.Deserialize(jsonStr) as Dictionary<string, object>;
		Debug.Log(dict + " " + Json.Deserialize(jsonStr));

		DebugTest(dict);
	}

	void DebugTest( Dictionary<string, object> dict )
	{
		// With the sample, this logs missions first, then each mission's keys, and under reward
		// its type and amount.
		foreach (KeyValuePair<string, object> pair in dict)
		{
			Debug.Log(pair.Key);
			Debug.Log(pair.Value.GetType());

			if( JsonHelper.IsArray( pair.Value ) )
			{
				var list = pair.Value as List<object>;
				
				foreach(var obj in list)
				{
					if( JsonHelper.IsObject( obj ) )
					{
						DebugTest( obj as Dictionary<string, object> );
					}
				}
			}
			else if( JsonHelper.IsObject( pair.Value ) )
			{
				DebugTest(pair.Value as Dictionary<string, object>);
			}
		}
	}
}
