using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
	/// <summary>
	/// /missions placed final (In new version this is route / and will return multiple missions)
	/// </summary>
	public class MissionResponse: AResponse
	{
		MissionContainer m;
		MissionContainer.RewardContainer r;

		List<MissionContainer> missions = new List<MissionContainer>();

		public MissionResponse(WWW www) : base(www) {}

		public List<MissionContainer> Missions{get{ return missions; }}

		/// <summary>
		/// Missions are collected as the tree is walked; the last one is only added here, after the
		/// walk ends.
		/// </summary>
		protected override void InterpretWWW(WWW www)
		{
			var dict = Json.Deserialize(www.text) as Dictionary<string, object>;

			if( dict != null )
			{
				UnpackData( dict );
			}

			//improvise, missions containers doesnt know we are done
			if( m != null )
			{
				if(r != null)
				{
					m.rewards.Add(r);
				}
				//the current mission
				missions.Add( m );
			}
		}

		/// <summary>
		/// A dictionary with mission_id starts a new mission and closes the previous one with its
		/// pending reward; a dictionary with reward closes only the pending reward, if it holds
		/// one. Those checks run before the keys are read, so the new container receives them.
		/// </summary>
		void UnpackData( Dictionary<string, object> jsonObj )
		{
			if(jsonObj.ContainsKey("mission_id"))
			{
				//improvise, missions containers doesnt know we are done
				if( m != null )
				{
					if(r != null)
					{
						m.rewards.Add(r);
					}
					//the current mission
					missions.Add( m );
				}

				//new mission
				m = new MissionContainer(); 
				r = new MissionContainer.RewardContainer();
			}
			else if(jsonObj.ContainsKey("reward"))
			{
				// The reward opened together with the mission is kept only if the mission's own
				// keys filled it, so nested reward objects add no blank reward before theirs.
				if(r != null && (r.type != string.Empty || r.amount != 0))
				{
					m.rewards.Add(r);
				}
				r = new MissionContainer.RewardContainer();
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
					// Keys before any mission_id would hit a null m, so mission fields must sit
					// inside an object that carries mission_id.
					if(pair.Key.ToLower() == "mission_id")
					{
						m.missionID = pair.Value.ToString();
					}
					else if(pair.Key.ToLower() == "title")
					{
						m.title = pair.Value.ToString();
					}
					else if(pair.Key.ToLower() == "logo_url")
					{
						m.logoURL = pair.Value.ToString();
					}
					else if(pair.Key.ToLower() == "description")
					{
						m.description = pair.Value.ToString();
					}
					else if(pair.Key.ToLower() == "expires")
					{
						// Parsed with the current culture; a value that is not a date throws and
						// aborts the whole response.
						m.expires = Convert.ToDateTime( pair.Value.ToString() );
					}
					else if(pair.Key.ToLower() == "type")
					{
						r.type = pair.Value.ToString();
					}
					else if(pair.Key.ToLower() == "amount")
					{
						// A value that does not parse leaves amount at zero.
						int.TryParse(pair.Value.ToString(), out r.amount);
					}
				}
			}
		}
	}
}
