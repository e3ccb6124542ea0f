/*
 * Exception for a lost rendering device. It has the standard message, inner-exception and
 * serialization constructors, so it can carry a cause and be serialized.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Zaldaren.Replay.Platform
{
    [Serializable]
    public class DeviceLostException : Exception
    {
        protected DeviceLostException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public DeviceLostException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public DeviceLostException(string message)
            : base(message)
        {
        }

        public DeviceLostException()
        {
        }
    }
}
