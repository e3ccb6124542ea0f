namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Names the desktop service's wait handles; the first-instance handle exists exactly while a
    /// service process runs.
    /// </summary>
    public interface IDesktopServiceWaitHandleFactory
    {
        bool CheckFirstInstanceExists();
    }
}
