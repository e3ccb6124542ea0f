namespace ElbeLia.Internal.Moniker;

/// <summary>
/// Dispatches parsed moniker requests into scheduled link actions.
/// </summary>
public interface IStorylineLinkDispatcher
{
    /// <summary>
    /// Dispatches a parsed moniker request.
    /// </summary>
    /// <param name="request">The parsed moniker request.</param>
    /// <returns>The action to run, or <see langword="null"/> when no action is needed.</returns>
    IStorylineLinkAction? Dispatch(StorylineMonikerRequest request);
}
