/*
 * Parses the reward reply body into a list of mission id and status pairs, one for each JSON
 * object that holds mission_id.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
	/// <summary>
	/// /mission/reward/missonID final
	/// </summary>
	public class RewardResponse: AResponse
	{
		RewardContainer r;
		List<RewardContainer> rewards = new List<RewardContainer>();

		public RewardResponse(WWW www) : base(www) {}

		public List<RewardContainer> Rewards{get{ return rewards; }}

		protected override void InterpretWWW(WWW www)
		{
			var dict = Json.Deserialize(www.text) as Dictionary<string, object>;

			if( dict != null )
			{
				UnpackData( dict );
			}

			// The last open container is added here only if it received a mission id.
			if( r != null && r.missionID != null )
			{
				//the current mission
				rewards.Add(r); 
			}
		}

		void UnpackData( Dictionary<string, object> jsonObj )
		{
			// A mission_id key closes the open container and opens a new one before the keys are
			// read. That container gets this object's id and status, and those of nested objects
			// without an id. For example, [{mission_id:1, status:done}, {mission_id:2}] yields two
			// entries.
			if(jsonObj.ContainsKey("mission_id"))
			{
				if(r != null)
				{
					rewards.Add(r);
				}
				//new rewardt container
				r = new RewardContainer(); 
			}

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
					if(pair.Key.ToLower() == "mission_id")
					{
						r.missionID = pair.Value.ToString();
					}
					else if(pair.Key.ToLower() == "status")
					{
						r.missionStatus = pair.Value.ToString();
					}
				}
			}
		}
	}	
}
