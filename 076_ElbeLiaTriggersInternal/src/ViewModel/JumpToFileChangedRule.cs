/*
 * When a trigger jumps to a file, adds that file to the project's assets if it exists on disk and
 * is not already an asset. If the file is locked or access is denied, an error names it instead.
 * Other exceptions propagate.
 */
using System;
using System.IO;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Diagnostics;
using Zaldaren.Windows.Forms;
using WinForms = System.Windows.Forms;
using Path = System.IO.Path;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class JumpToFileChangedRule : ITriggerChangedRule
{
    public RuleGroup Group => RuleGroup.StateCleanup;

    public void Apply(ITrigger trigger)
    {
        if (trigger.Action != Action.jumpToFileUrl) return;

        if (!File.Exists(trigger.Open) ||
            ProjectFile.Current.Assets.FindAssetByFileName(trigger.Open) != null) return;

        try
        {
            ProjectFile.Current.Assets.CreateAsset(trigger.Open);
        }
        catch (Exception e) when (e.IsFileLockException() || e is UnauthorizedAccessException)
        {
            MessageBoxEx.ShowError(string.Format(Zaldaren.Resources.Properties.Resources.FileInUse, Path.GetFileName(trigger.Open)));
        }
    }
}
