namespace Zaldaren.ThreeSixty.Remoting.Server
{
    /// <summary>
    /// The desktop service's hidden window: it lives while the service's message loop runs and ends
    /// that loop when the window is told to close or the session ends.
    /// </summary>
    public interface IDesktopServiceWindow
    {
    }
}
