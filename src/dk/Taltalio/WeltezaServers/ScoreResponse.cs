/*
 * Reads from the score reply body whether missions are available, searching nested objects and
 * arrays for the available_missions key.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
	/// <summary>
	/// /score/ final
	/// </summary>
	public class ScoreResponse: AResponse
	{
		bool availableMissions;

		public ScoreResponse(WWW www) : base(www) {}

		public bool AvailableMissions{get{ return availableMissions; }}

		protected override void InterpretWWW(WWW www)
		{
			var dict = Json.Deserialize(www.text) as Dictionary<string, object>;

			// A body that is not a JSON object leaves the flag false.
			if( dict != null )
			{
				UnpackData( dict );
			}
		}

		void UnpackData( Dictionary<string, object> jsonObj )
		{
			foreach (KeyValuePair<string, object> pair in jsonObj)
			{
				if( JsonHelper.IsArray( pair.Value ) )
				{
					var array = pair.Value as List<object>;
					
					foreach(var obj in array)
					{
						if( JsonHelper.IsObject( obj ) )
						{
							UnpackData( obj as Dictionary<string, object> );
						}
					}
				}
				else if( JsonHelper.IsObject( pair.Value ) )
				{
					var obj = pair.Value as Dictionary<string, object>;;
					UnpackData(obj);
				}
				else
				{
					if(pair.Key.ToLower() == "available_missions")
					{
						// bool.TryParse accepts true or false in any letter case, including True
						// from a parsed JSON boolean. Any other value sets the flag to false, and
						// the last matching key wins.
						bool.TryParse(pair.Value.ToString(), out availableMissions);
					}
				}
			}
		}
	}
}
