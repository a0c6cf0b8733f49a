using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GW2Plotty.Utilities
{
    public static class Cryptography
    {
        /// <summary>
        /// The MD5 of the UTF-8 text as 32 lowercase hex characters.
        /// </summary>
        public static string GetMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Encrypts the UTF-8 text with AES (CBC, PKCS7) under the ASCII bytes of key and returns
        /// Base64 of a fresh IV followed by the cipher text.
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.ASCII.GetBytes(key);
                aes.GenerateIV();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }
    }
}
