/*
 * Reports the installer service as bundled with the app only when the Storyline-bundling feature
 * is unavailable.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model.InstallerService;

namespace ElbeLia.Internal;

internal class StorylineInstallerServiceConfiguration : IInstallerServiceConfiguration
{
    public bool IsBundledWithThreeSixtyApp => !Features.InstallerServiceBundledWithStoryline.IsAvailable(false);
}
