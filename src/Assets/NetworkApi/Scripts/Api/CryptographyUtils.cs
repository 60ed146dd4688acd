using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Assets.NetworkApi.Scripts.Api
{
    /// <summary>
    /// Symmetric string encryption kept to this process: the AES key comes from the passphrase
    /// and the random key salt made by CreateKays, which lives in memory only. Text encrypted
    /// before the last CreateKays can't be decrypted any more.
    /// </summary>
    public static class CryptographyUtils
    {
        private const int KeySize = 32;
        private const int IvSize = 16;
        private const int Iterations = 10000;
        private const string RandomChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        private static byte[] keySalt;

        /// <summary>
        /// Makes a new random key salt.
        /// </summary>
        public static void CreateKays()
        {
            keySalt = RandomNumberGenerator.GetBytes(16);
        }

        /// <summary>
        /// Random letters and digits from a cryptographic generator.
        /// </summary>
        public static string RandomString(int length)
        {
            var chars = new char[length];
            for (int i = 0; i < length; i++)
                chars[i] = RandomChars[RandomNumberGenerator.GetInt32(RandomChars.Length)];
            return new string(chars);
        }

        /// <summary>
        /// AES-256 of the UTF-8 text with a fresh IV; returns Base64 of IV + ciphertext.
        /// </summary>
        public static string Encrypt(string text, string passPhrase)
        {
            using (var aes = CreateAes(passPhrase))
            {
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                using (var stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    byte[] cipher = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
                    stream.Write(cipher, 0, cipher.Length);
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Reverses Encrypt. A wrong passphrase, other keys or damaged text throw.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] all = Convert.FromBase64String(cipherText);
            if (all.Length <= IvSize)
                throw new CryptographicException("Cipher text is too short.");

            using (var aes = CreateAes(passPhrase))
            {
                byte[] iv = new byte[IvSize];
                Array.Copy(all, iv, IvSize);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(all, IvSize, all.Length - IvSize);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string passPhrase)
        {
            if (keySalt == null)
                CreateKays();

            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(passPhrase), keySalt, Iterations,
                HashAlgorithmName.SHA256, KeySize);
            return aes;
        }
    }
}
