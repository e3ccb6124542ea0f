/*
 * Runs the licensing update check for the main form's licensee and shows a no-updates message when
 * the check returns false. The command is always enabled and visible and subscribes to no project
 * events.
 */
using Zaldaren.Licensing.Internal.Subscription;

namespace Zaldaren.Design.Commands;

using System.Windows.Forms;
using Zaldaren.Design.Properties;
using static Zaldaren.Licensing.Instances;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

public sealed class CheckForUpdatesCommand : BaseCommand
{
    internal CheckForUpdatesCommand()
    {
        this.Shortcut = Shortcut.None;
        this.Events = ProjectEvent.None;
    }

    public override string Text => Properties.Resources.CheckForUpdates;

    public override string ToolTipTitle => Properties.Resources.CheckForUpdates;

    protected override void OnExecute(params object[] values)
    {
        // Both MainForm and its Licensee are dereferenced with null-forgiving operators; a true
        // result shows nothing further here.
        bool same = Licensor.CheckForUpdates(MainForm!, MainForm!.Licensee!, true);
        if (!same)
        {
            MessageBoxEx.Show(Zaldaren.Resources.Properties.Resources.NoUpdates, Zaldaren.Resources.Properties.Resources.NoUpdatesCaption);
        }
    }

    protected override void OnUpdate()
    {
        this.Enabled = true;
        this.Visible = this.Enabled;
    }
}
