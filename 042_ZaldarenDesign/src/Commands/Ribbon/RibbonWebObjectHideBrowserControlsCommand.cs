/*
 * Checkbox command that hides or shows the selected web object's browser controls. Checked means
 * NoControls, and unchecked resets the controls to Default. The command is enabled only when the
 * web object opens in a new browser window. Execution does nothing; the work happens when the
 * check changes.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using System;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectHideBrowserControlsCommand : BaseCommand
{
    public override string Text => Resources.RibbonWebObjectHideBrowserControlsCommandText;

    public override string ToolTipTitle => Resources.RibbonWebObjectHideBrowserControlsCommandToolTip;

    public RibbonWebObjectHideBrowserControlsCommand() => Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        // With no web object, both comparisons are false, so the command is disabled and
        // unchecked.
        Enabled = FormatterContext.WebObject?.VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow;
        Checked = FormatterContext.WebObject?.BrowserControls == BrowserControls.NoControls;
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);

        // With no selected web object, a check change alters nothing.
        if (FormatterContext.WebObject is not { } webObject)
            return;

        // Unchecking always writes Default, so any earlier non-default controls setting is
        // replaced.
        webObject.BrowserControls = Checked ? BrowserControls.NoControls : BrowserControls.Default;
    }
}
