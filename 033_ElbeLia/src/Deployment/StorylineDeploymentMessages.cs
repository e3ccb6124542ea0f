namespace ElbeLia.Deployment;

/// <summary>
/// The program's self-update messages on the application's message hub.
/// </summary>
public static class StorylineDeploymentMessages
{
    /// <summary>
    /// An update check has finished; the self update's state (the available versions) is current
    /// when it is sent.
    /// </summary>
    public sealed class UpdateCheckComplete
    {
    }
}
