namespace ElbeLia.Internal.Moniker;

/// <summary>
/// Describes the result kind from parsing a moniker argument.
/// </summary>
public enum StorylineMonikerResult
{
    /// <summary>
    /// No moniker action is needed.
    /// </summary>
    None,

    /// <summary>
    /// The argument was rejected.
    /// </summary>
    Rejected,

    /// <summary>
    /// The argument is a supported link request.
    /// </summary>
    Link
}
