/*
 * Builds the register reply by parsing the WWW body as JSON in the base constructor, keeping the
 * string forms of the token and expires values.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
	/// <summary>
	/// Response to a register http request to a Welteza server
	/// </summary>
	public class RegisterResponse: AResponse
	{
		string token = string.Empty;
		string expires = string.Empty;

		public RegisterResponse(WWW www): base(www) {}

		public string Token{get{ return token; }}
		public string Expires{get{ return expires; }}

		protected override void InterpretWWW(WWW www)
		{
			// A body that is not a JSON object gives null here, which leaves both values empty.
			var dict = Json.Deserialize(www.text) as Dictionary<string, object>;

			if( dict != null )
			{
				UnpackData( dict );
			}
		}

		/// <summary>
		/// Searches the whole tree, walking nested objects and the object elements of arrays. Keys
		/// match in any letter case, and a later match overwrites an earlier one, so
		/// {"a":{"Token":"x"}} sets token to x.
		/// </summary>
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
					if(pair.Key.ToLower() == "token")
					{
						token = pair.Value.ToString();
					}
					else if(pair.Key.ToLower() == "expires")
					{
						expires = pair.Value.ToString();
					}
				}
			}
		}
	}
}
