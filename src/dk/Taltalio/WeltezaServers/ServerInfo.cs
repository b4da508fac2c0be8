/*
 * Holds server settings that XmlSerializer loads from the serverConfig text asset in Resources.
 * Instance loads them on first access and then returns the same object, while Read deserializes
 * afresh on each call. The properties are plain get/set wrappers over the fields.
 */
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
	/// <summary>
	/// Reads a serverConfig.xml parameters to be able to authentificate, register and receive
	/// missions. Make the instance of this class a singleton for ease of use, only serves a thightly coupled
	/// purpose
	/// </summary>
	public class ServerInfo
	{
		[XmlAttribute("IP")]
		string ip;
	
		[XmlAttribute("HTTPPort")]
		string httpPort;
	
		[XmlAttribute("SSLPort")]
		string sslPort;
	
		[XmlAttribute("Protocol")]
		string protocol;
	
		[XmlAttribute("AuthAlgorithm")]
		string authAlgorithm;
	
		[XmlAttribute("ContentType")]
		string contentType;
	
		[XmlAttribute("Register")]
		string register;
	
		[XmlAttribute("Auth")]
		string auth;
	
		[XmlAttribute("Score")]
		string score;
	
		[XmlAttribute("Rewards")]
		string rewards;
	
		[XmlAttribute("Missions")]
		string missions;
	
		[XmlAttribute("Start")]
		string start;
	
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create the object.
		/// </summary>
		public ServerInfo()
		{

		}

		public string IP
		{
			get { return ip; }
			set { ip = value; }
		}

		public string HTTPPort
		{
			get { return httpPort; }
			set { httpPort = value; }
		}

		public string SSLPort
		{
			get { return sslPort; }
			set { sslPort = value; }
		}

		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		public string AuthAlgorithm
		{
			get { return authAlgorithm; }
			set { authAlgorithm = value; }
		}

		public string ContentType
		{
			get { return contentType; }
			set { contentType = value; }
		}

		public string Register
		{
			get { return register; }
			set { register = value; }
		}

		public string Auth
		{
			get { return auth; }
			set { auth = value; }
		}

		public string Score 
		{
			get { return score; }
			set { score = value; }
		}

		public string Rewards
		{
			get { return rewards; }
			set { rewards = value; }
		}

		public string Missions
		{
			get { return missions; }
			set { missions = value; }
		}

		public string Start
		{
			get { return start; }
			set { start = value; }
		}

		static ServerInfo instance;

		public static ServerInfo Instance
		{
			get 
			{
				// If Read throws, instance stays null and the next access tries again.
				if(instance == null)
					instance = ServerInfo.Read();

				return instance;
			}
		}

		public static ServerInfo Read()
		{
			// Loads serverConfig from a Resources folder; if the asset is missing, textAsset is
			// null and reading its text throws.
			var textAsset = Resources.Load<TextAsset>(@"serverConfig");
			var serialize = new XmlSerializer(typeof(ServerInfo));
			var stringSR = new StringReader(textAsset.text);
			var xmlTextReader = new System.Xml.XmlTextReader(stringSR);
			// With no resolver set, the reader does not fetch external entities or DTDs named in
			// the XML.
			xmlTextReader.XmlResolver = null;

			// Deserialize returns a ServerInfo or throws on malformed XML.
			return serialize.Deserialize(xmlTextReader) as ServerInfo;
		}
	}
}
