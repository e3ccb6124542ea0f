/*
 * Read-only flags describing how the desktop service is deployed.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IDesktopServiceConfiguration
    {
        bool IsBundledWithThreeSixtyApp { get; }
        bool IsCloudManagerAvailable { get; }
    }
}
