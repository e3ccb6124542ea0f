/*
 * Reports in-app updates as enabled only when the corresponding feature's IsAvailable check,
 * called with false, returns true.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Design.Deployment;

namespace ElbeLia.Internal
{
    internal class StorylineDeploymentSettings : IThreeSixtyDeploymentSettings
    {
        public bool AreInAppUpdatesEnabled => Features.InAppUpdatesInStoryline.IsAvailable(false);
    }
}
