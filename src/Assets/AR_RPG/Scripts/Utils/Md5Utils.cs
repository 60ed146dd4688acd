/*
 * Returns the MD5 hash of a string's UTF-8 bytes as 32 lowercase hex characters.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Assets.AR_RPG.Scripts.Utils
{
    class Md5Utils
    {
        private static UTF8Encoding ue = new UTF8Encoding();
        private static MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        public static string Md5Sum(string strToEncrypt)
        {
            byte[] bytes = ue.GetBytes(strToEncrypt);

            // hash bytes
            byte[] hashBytes = md5.ComputeHash(bytes);

            // Convert the hash bytes to a string (base 16)
            string hashString = "";

            for (int i = 0; i < hashBytes.Length; i++)
            {
                // Each byte becomes two digits: 10 gives "a", padded to "0a"; 16 bytes give 32
                // characters, so the final PadLeft changes nothing.
                hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
            }

            return hashString.PadLeft(32, '0');
        }
    }
}
