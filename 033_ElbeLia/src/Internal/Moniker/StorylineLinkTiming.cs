namespace ElbeLia.Internal.Moniker;

/// <summary>
/// Identifies when a moniker link action should run.
/// </summary>
public enum StorylineLinkTiming
{
    /// <summary>
    /// Runs after the app is wired enough to process a link.
    /// </summary>
    UiReady,

    /// <summary>
    /// Runs after the splash screen has closed.
    /// </summary>
    SplashClosed
}
