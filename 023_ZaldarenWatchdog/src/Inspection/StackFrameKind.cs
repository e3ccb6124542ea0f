namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// What one inspected stack frame is.
/// </summary>
internal enum StackFrameKind
{
    /// <summary>A managed method.</summary>
    Managed,

    /// <summary>A runtime helper frame, shown in brackets.</summary>
    Runtime,

    /// <summary>A native frame, as module plus offset or a bare address.</summary>
    Native,

    /// <summary>A run of frames folded into one line with its repetition count.</summary>
    RepeatedSequence,
}
