namespace ElbeLia.Deployment;

/// <summary>
/// The messages the self update dispatches through the application's message hub.
/// </summary>
public static class StorylineDeploymentMessages
{
    /// <summary>
    /// A check for updates has finished and <see cref="IStorylineSelfUpdate"/>'s state (frozen, update available)
    /// is current.
    /// </summary>
    public sealed class UpdateCheckComplete
    {
    }
}
