/*
 * Base exception for errors raised by this client, with the usual exception constructors,
 * including one that rebuilds an instance from serialized data.
 */
namespace Zaldaren.ThreeSixty.Api
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ClientException : Exception
    {
        public ClientException()
        {
        }

        public ClientException(string message) : base(message)
        {
        }

        public ClientException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ClientException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
