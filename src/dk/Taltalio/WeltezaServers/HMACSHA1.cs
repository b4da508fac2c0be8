/*
 * Signs a message with HMAC-SHA1 under a text key and returns the 20-byte result as Base64.
 * EncrypterFactory hands out one shared instance for the name HMACSHA1, which the request classes
 * use to fill the Auth-Signature header.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// HMACSHA1 encrypter
    /// </summary>
    public class HMACSHA1 : IEncrypter
    {
        /// <summary>
        /// Encrypt a string
        /// </summary>
        public string Encrypt(string key, string str)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] message = encoding.GetBytes(str);
            System.Security.Cryptography.HMACSHA1 hmac = new System.Security.Cryptography.HMACSHA1(encoding.GetBytes(key));
            // A 20-byte HMAC-SHA1 result always encodes to 28 Base64 characters, including one
            // padding sign.
            return Convert.ToBase64String(hmac.ComputeHash(message));
        }
        /// <summary>
        /// Encrypt a byte array
        /// </summary>
        public string Encrypt(string key, byte[] bytes)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            System.Security.Cryptography.HMACSHA1 hmac = new System.Security.Cryptography.HMACSHA1(encoding.GetBytes(key));
            return Convert.ToBase64String(hmac.ComputeHash(bytes));
        }
    }
}
