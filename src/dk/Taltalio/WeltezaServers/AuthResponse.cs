using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
	/// <summary>
	/// Response to au authentification http request to a Welteza server
	/// </summary>
	public class AuthResponse: AResponse
	{
		string token = string.Empty;
		string expires = string.Empty;

		/// <summary>
		/// All parsing happens inside the base constructor, so Token and Expires are filled once
		/// the object exists.
		/// </summary>
		public AuthResponse(WWW www) : base(www) { }

		public string Token { get{ return token; } }
		public string Expires { get{ return expires; } }

		/// <summary>
		/// If the reply is not a JSON object the cast gives null, and nothing is read: Token and
		/// Expires stay empty.
		/// </summary>
		protected override void InterpretWWW(WWW www)
		{
			var dict = Json.Deserialize(www.text) as Dictionary<string, object>;
			
			if( dict != null )
			{
				UnpackData( dict );
			}
		}

		/// <summary>
		/// Walks the whole JSON tree; a token or expires key at any depth is taken, and a later
		/// match overwrites an earlier one.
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
					// Key match ignores case, so "Token" and "TOKEN" both count.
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
