/*
 * Checkbox command that toggles whether the selected web object loads full screen, stored as a
 * flag in the formatter context. A change to the check calls Execute, which flips the flag and
 * runs Update again. Update enables the command only when a project is open and a web object is
 * selected. Checked shows the flag only while the command is enabled.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using System;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectFullScreenCommand : BaseCommand
{
    internal RibbonWebObjectFullScreenCommand()
    {
        Events = ProjectEvent.CurrentProjectChanged |
                 ProjectEvent.CurrentSlideChanged |
                 ProjectEvent.ShapeSelectionChanged;

        Enabled = false;
        Visible = true;
        QuickAccessKey = "C";
    }

    public override string Text => Resources.LoadFullScreen;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.LoadFullScreenToolTip;

    protected override void OnExecute(params object[] values)
    {
        // Flips the stored flag instead of copying Checked, so the box and the flag stay in step
        // only if they agreed before the change.
        FormatterContext.LoadWebObjectFullScreen = !FormatterContext.LoadWebObjectFullScreen;
        // Recomputes Checked from the new flag value.
        Update();
    }

    protected override void OnCheckChanged(EventArgs e) => Execute();

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = HasProject && FormatterContext.WebObject is not null;
        // A disabled command always shows unchecked, whatever the flag holds.
        Checked = Enabled && FormatterContext.LoadWebObjectFullScreen;
    }
}
