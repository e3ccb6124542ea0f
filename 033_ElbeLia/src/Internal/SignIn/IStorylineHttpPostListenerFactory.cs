namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Creates loopback HTTP POST listeners for localhost sign-in callbacks.
/// </summary>
public interface IStorylineHttpPostListenerFactory
{
    /// <summary>
    /// Creates a new loopback HTTP POST listener.
    /// </summary>
    /// <returns>The listener instance.</returns>
    IStorylineHttpPostListener Create();
}
