using System;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Carries progress as a percentage plus an optional caller value.
/// </summary>
public class EncodingProgressEventArgs(int percentComplete, object? argument = null) : EventArgs
{
    /// <summary>
    /// Percent complete is a percentage as a whole number from 0-100.
    /// </summary>
    public int PercentComplete { get; } = percentComplete;

    /// <summary>
    /// An opaque value passed through unchanged to the receiver.
    /// </summary>
    public object? Argument { get; } = argument;
}
