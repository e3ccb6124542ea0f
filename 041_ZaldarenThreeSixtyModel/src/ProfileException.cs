/*
 * Exception with an empty constructor and a message-with-inner-exception constructor; the private
 * serialization constructor lets serializer-based deserialization rebuild it.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public sealed class ProfileException : Exception
{
    public ProfileException()
    {
    }

    public ProfileException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    private ProfileException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
