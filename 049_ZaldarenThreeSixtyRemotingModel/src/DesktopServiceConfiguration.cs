namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// The service's own configuration: whether it runs as the 360 app's desktop service. The
    /// cloud manager belongs to the authoring program's configuration and is not offered here.
    /// </summary>
    public class DesktopServiceConfiguration : IDesktopServiceConfiguration
    {
        public DesktopServiceConfiguration(bool isBundledWithThreeSixtyApp)
        {
            IsBundledWithThreeSixtyApp = isBundledWithThreeSixtyApp;
        }

        public bool IsBundledWithThreeSixtyApp { get; }

        public bool IsCloudManagerAvailable => false;
    }
}
