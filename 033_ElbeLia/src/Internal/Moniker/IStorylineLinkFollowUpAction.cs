namespace ElbeLia.Internal.Moniker;

/// <summary>
/// Runs after a moniker link has been processed and the main window is shown.
/// </summary>
public interface IStorylineLinkFollowUpAction : IStorylineLinkAction
{
    /// <summary>
    /// Runs the link follow-up.
    /// </summary>
    void RunWhenShown();
}
