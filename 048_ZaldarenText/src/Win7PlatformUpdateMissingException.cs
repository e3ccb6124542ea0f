/*
 * Exception carrying a message and an inner exception, with no extra data or behaviour.
 */
using System;

namespace Zaldaren.Text
{
    public sealed class Win7PlatformUpdateMissingException : Exception
    {
        #region Construction

        public Win7PlatformUpdateMissingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
