/*
 * Exception type with the usual constructors: none, a message, a message with an inner exception,
 * and the serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public class SessionChangedException : Exception
{
    public SessionChangedException()
    {
    }

    public SessionChangedException(string message) : base(message)
    {
    }

    public SessionChangedException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected SessionChangedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
