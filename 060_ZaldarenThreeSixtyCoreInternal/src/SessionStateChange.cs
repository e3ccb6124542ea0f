using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// The outcome of one sign-in or sign-out operation: the resulting session, a short message,
    /// its details and the exception met on the way, if any.
    /// </summary>
    internal sealed class SessionStateChange
    {
        public SessionStateChange(ISession session, string message, string messageDetails, Exception exception)
        {
            Session = session;
            Message = message;
            MessageDetails = messageDetails;
            Exception = exception;
        }

        public ISession Session { get; }

        public string Message { get; }

        public string MessageDetails { get; }

        public Exception Exception { get; }
    }
}
