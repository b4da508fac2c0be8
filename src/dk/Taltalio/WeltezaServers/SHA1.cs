/*
 * Hashes a string's ASCII bytes or a byte array with SHA-1 and returns the digest as hex pairs.
 * EncrypterFactory shares one instance for the name SHA1.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace dk.Taltalio.WeltezaServers
{
    /// <summary>
    /// SHA1 encrypter
    /// </summary>
    public class SHA1 : IEncrypter
    {
        /// <summary>
        /// Encrypt a string
        /// </summary>
        public string Encrypt(string key, string str)
        {
            ASCIIEncoding AE = new ASCIIEncoding();
            byte[] byteArray = AE.GetBytes(str);

            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            // BitConverter.ToString writes uppercase hex pairs joined by hyphens, so the 20-byte
            // digest becomes 59 characters: 40 digits and 19 hyphens.
            return BitConverter.ToString(sha1.ComputeHash(byteArray));

        }
        /// <summary>
        /// Encrypt a byte array
        /// </summary>
        public string Encrypt(string key, byte[] bytes)
        {
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            return BitConverter.ToString(sha1.ComputeHash(bytes));
        }
    }
}
