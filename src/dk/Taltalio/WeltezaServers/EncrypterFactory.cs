using System.Collections.Generic;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// Use it for an encrypter using
    /// </summary>
    public class EncrypterFactory
    {
        //Hels saved encrypters
        static Dictionary<string, IEncrypter> encrypters = new Dictionary<string, IEncrypter>();

        /// <summary>
        /// Get an encrypto by an algorithm's name
        /// </summary>
        public static IEncrypter GetEncrypter(string type)
        {
            //Send eisting encrypter
            if (encrypters.ContainsKey(type))
            {
                // Encrypters are cached per algorithm name, so every request using the same name
                // shares one instance for the life of the app.
                return encrypters[type];
            }

            if(type == "HMACSHA1")
            {
                encrypters.Add(type, new HMACSHA1());
                return encrypters[type];
            }
            else if(type == "SHA1")
            {
                encrypters.Add(type, new SHA1());
                return encrypters[type];
            }
            else
            {
                // An unknown name returns null, and the request classes call Encrypt on the result
                // directly.
                Debug.LogError("Unknown encrypto " + type);
                return null;
            }
        }
    }
}
