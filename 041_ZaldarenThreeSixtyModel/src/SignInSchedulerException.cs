using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// An exception that occurred in the background while signing in.
    /// </summary>
    [Serializable]
    public class SignInSchedulerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignInSchedulerException"/> class.
        /// </summary>
        public SignInSchedulerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignInSchedulerException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public SignInSchedulerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignInSchedulerException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public SignInSchedulerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignInSchedulerException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The info parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        protected SignInSchedulerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
