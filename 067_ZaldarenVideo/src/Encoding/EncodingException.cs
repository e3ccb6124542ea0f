using System;
#pragma warning disable CA2229 // Implement serialization constructors

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// The exception thrown while encoding
    /// </summary>
    public sealed class EncodingException : Exception
    {
        #region Public properties
        /// <summary>
        /// The reason the exception was thrown
        /// </summary>
        public EncodingExceptionReason Reason { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor for the exception
        /// </summary>
        /// <param name="reason">The reason for the exception</param>
        /// <param name="message">The message describing the error</param>
        public EncodingException(EncodingExceptionReason reason, string message)
            : base(message)
        {
            // The reason lets handlers branch on the kind of failure without parsing the message
            // text.
            this.Reason = reason;
        }
        #endregion
    }
}
