/*
 * A cleanup rule for JumpToFile triggers: when the Open path names an existing file that the
 * current project's assets don't yet have, it creates an asset for that file and adds it.
 */
using System.IO;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class JumpToFileUnitRule : ITriggerUnitRule
    {
        public RuleGroup Group => RuleGroup.StateCleanup;

        public void Apply(ITrigger trigger)
        {
            if (trigger.Action != Action.JumpToFile)
            {
                return;
            }

            if (File.Exists(trigger.Open) && ProjectFile.Current.Assets.FindAssetByFileName(trigger.Open, true) == null)
            {
                ProjectFile.Current.Assets.Add(ProjectFile.Current.Assets.CreateAsset(trigger.Open));
            }
        }
    }
}
