/*
 * Defines a sealed, serializable exception that carries only a message string, which it passes
 * straight to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    [Serializable]
    internal sealed class OidcTokenClientProtocolException : Exception
    {
        public OidcTokenClientProtocolException(string message) : base(message)
        {
        }

        /// <summary>
        /// Rebuilds the exception during deserialization; it is private because the class is sealed
        /// and only the serializer calls it.
        /// </summary>
        private OidcTokenClientProtocolException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
