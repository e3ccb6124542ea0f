/*
 * Usage stream factory bound to the workspace setting named "SlideUsage"; all behaviour comes from
 * the UsageStreamFactory base.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    using Zaldaren.Model;

    internal sealed class SlideUsageStreamFactory : UsageStreamFactory
    {
        private const string SlideUsageSettingName = "SlideUsage";

        public SlideUsageStreamFactory(IWorkspace workspace)
            : base(workspace, SlideUsageSettingName)
        {
        }
    }
}
