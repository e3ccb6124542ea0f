using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    [Serializable]
    public sealed class ZaldarenRemotingException : Exception
    {
        public ZaldarenRemotingException()
        {
        }

        public ZaldarenRemotingException(string message)
            : base(message)
        {
        }

        public ZaldarenRemotingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        private ZaldarenRemotingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
