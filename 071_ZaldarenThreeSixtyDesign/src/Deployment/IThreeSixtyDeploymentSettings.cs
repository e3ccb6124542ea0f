/*
 * Exposes one deployment setting: whether in-app updates are enabled.
 */
namespace Zaldaren.ThreeSixty.Design.Deployment
{
    public interface IThreeSixtyDeploymentSettings
    {
        bool AreInAppUpdatesEnabled { get; }
    }
}
