using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Thrown to indicate that the 360 service was not started.
    /// </summary>
    [Serializable]
    public sealed class ServiceNotStartedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotStartedException"/> class.
        /// </summary>
        public ServiceNotStartedException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotStartedException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ServiceNotStartedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotStartedException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ServiceNotStartedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed so the exception can be rebuilt after it is serialized, for example when it is
        /// thrown across a remoting boundary. The class adds no state of its own, so only the base
        /// Exception data comes back.
        /// </summary>
        private ServiceNotStartedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
