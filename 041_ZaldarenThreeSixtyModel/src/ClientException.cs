/*
 * Defines an exception type for client errors, with constructors for no arguments, a message, a
 * message plus inner exception, and serialized state.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public class ClientException : Exception
{
    public ClientException()
    {
    }

    public ClientException(string message) : base(message)
    {
    }

    /// <summary>
    /// Rebuilds the exception from serialized data, which goes with the Serializable attribute.
    /// </summary>
    public ClientException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public ClientException(string message, Exception exception) : base(message, exception)
    {
    }

}
