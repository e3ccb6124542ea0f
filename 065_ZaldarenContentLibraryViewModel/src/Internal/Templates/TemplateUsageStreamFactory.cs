/*
 * A template usage stream factory that hands the workspace and the fixed setting name
 * TemplateUsage to its base class.
 */
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    sealed class TemplateUsageStreamFactory : UsageStreamFactory
    {
        const string TemplateUsageSettingName = "TemplateUsage";

        public TemplateUsageStreamFactory(IWorkspace workspace) : base(workspace, TemplateUsageSettingName)
        {
        }
    }
}
