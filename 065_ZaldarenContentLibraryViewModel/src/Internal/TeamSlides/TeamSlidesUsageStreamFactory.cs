/*
 * Usage stream factory that stores team-slide usage under the TeamSlidesUsage workspace setting.
 */
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    internal sealed class TeamSlidesUsageStreamFactory : UsageStreamFactory
    {
        private const string TeamSlidesUsageSettingName = "TeamSlidesUsage";

        public TeamSlidesUsageStreamFactory(IWorkspace workspace) : base(workspace, TeamSlidesUsageSettingName)
        {
        }
    }
}
