/*
 * Usage stream factory for characters; it passes the workspace and the fixed setting name
 * "CharacterUsage" to the UsageStreamFactory base.
 */
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    internal sealed class CharacterUsageStreamFactory : UsageStreamFactory
    {
        private const string CharacterUsageSettingName = "CharacterUsage";

        public CharacterUsageStreamFactory(IWorkspace workspace) : base(workspace, CharacterUsageSettingName)
        {
        }
    }
}
