using System;

namespace Zaldaren.Net.Sockets
{
    /// <summary>
    /// Exceptions associated with the <see cref="Ftp"/> class.
    /// </summary>
    [Serializable]
    public sealed class FtpException : Exception
    {
        /// <summary>
        /// Create the exception.
        /// </summary>
        /// <param name="message">	Exception message.</param>
        public FtpException(string message) : base(message)
        {
        }

        /// <summary>
        /// Create the exception and specify the inner exception to also throw.
        /// </summary>
        /// <param name="message">	Exception message.</param>
        /// <param name="innerException">	Inner exception message.</param>
        public FtpException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
