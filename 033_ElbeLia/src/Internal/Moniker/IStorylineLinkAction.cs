namespace ElbeLia.Internal.Moniker;

/// <summary>
/// Describes an action emitted by a moniker link dispatcher.
/// </summary>
public interface IStorylineLinkAction
{
    /// <summary>
    /// Gets when this action must run during moniker ingress.
    /// </summary>
    StorylineLinkTiming Timing { get; }

    /// <summary>
    /// Runs the link action.
    /// </summary>
    void Run();
}
