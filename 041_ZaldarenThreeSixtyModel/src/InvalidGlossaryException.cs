using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Exception indicating the provided glossary is invalid
/// </summary>
[Serializable]
public class InvalidGlossaryException : Exception
{
    /// <summary>
    /// The exception message when the glossary is invalid
    /// </summary>
    public const string InvalidGlossaryMessage = "The glossary is invalid.";

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidGlossaryException" /> class.
    /// </summary>
    public InvalidGlossaryException() : base(InvalidGlossaryMessage) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidGlossaryException" /> class.
    /// </summary>
    /// <param name="innerException"> Exception causing the current exception. </param>
    public InvalidGlossaryException(Exception innerException) : base(InvalidGlossaryMessage, innerException) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidGlossaryException" /> class with serialised data.
    /// </summary>
    /// <param name="info"> The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown. </param>
    /// <param name="context"> The <see cref="StreamingContext" /> that contains contextual information about the source or destination. </param>
    protected InvalidGlossaryException(SerializationInfo info, StreamingContext context)
        : base(info, context) { }
}
