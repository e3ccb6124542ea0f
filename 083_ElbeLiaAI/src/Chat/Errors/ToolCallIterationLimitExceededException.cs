using System;

namespace ElbeLia.AI.Chat.Errors;

/// <summary>
/// Exception thrown when the chat completion operation exceeds the maximum number of tool call iterations.
/// </summary>
public sealed class ToolCallIterationLimitExceededException : InvalidOperationException
{
    public int MaximumIterations { get; }

    /// <summary>
    /// The limit is kept in MaximumIterations and also embedded in the message so logs show it
    /// without inspecting the property.
    /// </summary>
    public ToolCallIterationLimitExceededException(int maximumIterations)
        : base($"The chat completion exceeded the maximum number of tool call operations ({maximumIterations})")
    {
        MaximumIterations = maximumIterations;
    }
}
