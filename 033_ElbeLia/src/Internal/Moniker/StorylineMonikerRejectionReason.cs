namespace ElbeLia.Internal.Moniker;

/// <summary>
/// Identifies why a moniker argument was rejected.
/// </summary>
public enum StorylineMonikerRejectionReason
{
    /// <summary>
    /// No rejection reason is recorded.
    /// </summary>
    None,

    /// <summary>
    /// The process received more than one moniker argument.
    /// </summary>
    MultipleArguments,

    /// <summary>
    /// The argument was not a valid moniker URI.
    /// </summary>
    InvalidUri
}
