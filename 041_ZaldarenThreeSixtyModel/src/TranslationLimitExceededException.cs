using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Exception indicating the translation limit has been exceeded.
/// </summary>
[Serializable]
public class TranslationLimitExceededException : Exception
{
    /// <summary>
    /// The exception message when the translation limit has been exceeded.
    /// </summary>
    public const string LimitExceededMessage = "Unpaid subscription has reached its translation limit";

    /// <summary>
    /// Initializes a new instance of the <see cref="TranslationLimitExceededException" /> class.
    /// </summary>
    public TranslationLimitExceededException() : base(LimitExceededMessage) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="TranslationLimitExceededException" /> class.
    /// </summary>
    /// <param name="innerException"> Exception causing the current exception. </param>
    public TranslationLimitExceededException(Exception innerException)
        : base(LimitExceededMessage, innerException) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="TranslationLimitExceededException" /> class with serialised data.
    /// </summary>
    /// <param name="info"> The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown. </param>
    /// <param name="context"> The <see cref="StreamingContext" /> that contains contextual information about the source or destination. </param>
    protected TranslationLimitExceededException(SerializationInfo info, StreamingContext context)
        : base(info, context) { }
}
