// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Utility.Security: reversible text encryption with a built-in key.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Melrono.Utilities
{
    public static partial class Utility
    {
        /// <summary>
        /// Wire format: Base64 of a 16-byte random IV followed by the AES-256-CBC (PKCS7) encryption of the UTF-8 text.
        /// The key is the SHA-256 of a fixed phrase built into this library, so it hides text but does not protect it.
        /// </summary>
        public static class Security
        {
            private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("Melrono.Utilities.Security built-in key"));

            public static string SimpleEncrypt(string value)
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Key;
                    byte[] iv = RandomNumberGenerator.GetBytes(16);
                    byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), iv);
                    byte[] result = new byte[iv.Length + cipher.Length];
                    Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
                    Buffer.BlockCopy(cipher, 0, result, iv.Length, cipher.Length);
                    return Convert.ToBase64String(result);
                }
            }

            public static string SimpleDecrypt(string value)
            {
                byte[] data = Convert.FromBase64String(value);
                if (data.Length < 32)
                {
                    throw new CryptographicException("The text is too short to be encrypted text.");
                }

                using (Aes aes = Aes.Create())
                {
                    aes.Key = Key;
                    byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, 16, data.Length - 16), new ReadOnlySpan<byte>(data, 0, 16));
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
