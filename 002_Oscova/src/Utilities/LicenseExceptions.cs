using System;

namespace Melrono.Bot.Utilities
{
    [Serializable]
    public class LicenseActivationException : Exception
    {
        /// <summary>
        /// Only a parameterless constructor exists, so every instance carries this same text and no
        /// inner exception.
        /// </summary>
        private const string exceptionMessage = "License activation failed. The provided license key may be invalid for this version of product or has expired.";

        /// <summary>
        ///     Creates a new license activation exception.
        /// </summary>
        public LicenseActivationException()
            : base(exceptionMessage)
        {
        }
    }

    [Serializable]
    public class LicenseDiscrepancyException : Exception
    {
        private const string exceptionMessage =
            "License discrepancy detected. Please contact Fabrikam Labs.";

        /// <summary>
        ///     Creates a new invalid license exception.
        /// </summary>
        public LicenseDiscrepancyException()
            : base(exceptionMessage)
        {
        }
    }

    [Serializable]
    public class LicenseTypeException : Exception
    {
        /// <summary>
        /// Both constructors use this text. A caller's message goes first, followed by one space,
        /// so "Export blocked." becomes "Export blocked. Requested feature is not available...".
        /// </summary>
        private const string exceptionMessage = "Requested feature is not available for current license type.";

        /// <summary>
        ///     Creates a new license type exception.
        /// </summary>
        public LicenseTypeException()
            : base(exceptionMessage)
        {
        }

        /// <summary>
        ///     Creates a new license type exception with specific message.
        /// </summary>
        /// <param name="message">Verbose exception message.</param>
        public LicenseTypeException(string message) : base($"{message} {exceptionMessage}")
        {
        }
    }
}
