namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    /// <summary>
    /// Installs the desktop app itself, which ends this app first.
    /// </summary>
    internal interface IThreeSixtyDesktopProductInstaller : IProductInstaller
    {
    }
}
