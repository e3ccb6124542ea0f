/*
 * In-app updates follow the InAppUpdatesInStoryline feature, which is checked again on every read.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Design.Deployment;

namespace ElbeLia.Deployment;

internal sealed class StorylineDeploymentSettings : IThreeSixtyDeploymentSettings
{
    public bool AreInAppUpdatesEnabled => 
        Features.InAppUpdatesInStoryline.IsAvailable();
}
