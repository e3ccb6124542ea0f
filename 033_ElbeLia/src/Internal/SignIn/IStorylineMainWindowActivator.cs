using System.Threading.Tasks;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Brings the main window to the foreground after a sign-in flow completes.
/// </summary>
public interface IStorylineMainWindowActivator
{
    /// <summary>
    /// Asynchronously brings the main window to the foreground, restoring it if minimized.
    /// </summary>
    Task ActivateAsync();
}
