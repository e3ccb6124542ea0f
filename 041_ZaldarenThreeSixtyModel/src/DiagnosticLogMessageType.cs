using MessagePack;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The type of the diagnostic log message for this stream
    /// </summary>
    public enum DiagnosticLogMessageType
    {
        /// <summary>
        /// Key attributes do not set enum values. The members serialize as 0 to 6 in declaration
        /// order, so add new members only at the end.
        /// </summary>
        [Key(10)] VerboseMessage,
        [Key(20)] DebugMessage,
        [Key(30)] InformationMessage,
        [Key(40)] WarningMessage,

        /// <summary>
        /// Hints to the fact the language is restricting the emitting of messages with the level.
        /// </summary>
        [Key(45)] EmittingWarningMessage,
        [Key(50)] ErrorMessage,
        [Key(60)] FatalErrorMessage
    }
}
