/*
 * Exception type for Direct3D being unavailable, with the four usual constructors: none, message,
 * message with inner exception, and serialization.
 */
using System;
using System.Runtime.Serialization;
#pragma warning disable 1591 // disable warnings on XML comments

namespace Zaldaren.Replay.Platform
{
	[Serializable]
    public class Direct3DNotAvailableException
        : Exception
	{
        /// <summary>
        /// Used by deserialization to rebuild the exception from stored data.
        /// </summary>
        protected Direct3DNotAvailableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

		public Direct3DNotAvailableException(string message, Exception inner) : base(message, inner)
		{
		}

        public Direct3DNotAvailableException(string message)
            : base(message)
        {
        }

        public Direct3DNotAvailableException()
            : base()
        {
        }
	 }
}
#pragma warning restore 1591
