/*
 * Deployment settings in which in-app updates are always enabled.
 */
using Zaldaren.ThreeSixty.Design.Deployment;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class DesktopAppDeploymentSettings : IThreeSixtyDeploymentSettings
{
    public bool AreInAppUpdatesEnabled => true;
}
