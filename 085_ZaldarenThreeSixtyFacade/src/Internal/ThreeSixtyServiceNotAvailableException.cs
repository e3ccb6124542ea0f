/*
 * Exception carrying a detailed 360 connection failure message, sent to error reporting or the
 * foreground exception handler.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Facade.Internal
{
    [Serializable]
    internal sealed class ThreeSixtyServiceNotAvailableException : Exception
    {
        public ThreeSixtyServiceNotAvailableException()
        {
        }

        public ThreeSixtyServiceNotAvailableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Serialization constructor used when the exception is deserialized.
        /// </summary>
        private ThreeSixtyServiceNotAvailableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
