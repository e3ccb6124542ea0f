namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Gets the <see cref="DesktopServiceConfiguration" /> settings used to configure the Zaldaren 360 desktop service.
    /// </summary>
    public sealed class ThreeSixtyDesktopServiceConfiguration : DesktopServiceConfiguration
    {
        /// <summary>Constructs <see cref="ThreeSixtyDesktopServiceConfiguration" />.</summary>
        public ThreeSixtyDesktopServiceConfiguration()
            : base(true)
        {
        }
    }
}
