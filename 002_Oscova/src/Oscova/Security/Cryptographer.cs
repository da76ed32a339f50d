using Melrono.Bot.Oscova.Interfaces;
using Melrono.Utilities;

namespace Melrono.Bot.Oscova.Security
{
    /// <summary>
    /// Default encryption provider for Melrono.Bot.Oscova.
    /// </summary>
    /// <seealso cref="Interfaces.ICryptographer"/>
    public class Cryptographer : ICryptographer
    {

        /// <summary>
        /// Encrypts the specified input.
        /// </summary>
        /// <param name="value">The input.</param>
        /// <returns></returns>
        public string Encrypt(string value) => Utility.Security.SimpleEncrypt(value);

        /// <summary>
        /// Decrypts the specified encrypted input.
        /// </summary>
        /// <param name="value">The encrypted input.</param>
        /// <returns></returns>
        public string Decrypt(string value) => Utility.Security.SimpleDecrypt(value);
    }
}
