/*
 * Checkbox command that switches the selected web object between showing in a new browser window
 * and showing in the slide. Each update sets Checked from the current mode, and unchecking sets
 * the mode to in-slide. Execution does nothing; the work happens when the check changes.
 */
using Zaldaren.Design.Properties;
using System;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectDisplayInNewBrowserCommand : BaseCommand
{
    public override string Text => Resources.RibbonWebObjectDisplayInNewBrowserCommandText;

    public override string ToolTipTitle => Resources.RibbonWebObjectDisplayInNewBrowserCommandToolTip;

    public RibbonWebObjectDisplayInNewBrowserCommand() => Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;

    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// With no web object, null does not equal the enum value, so the box shows unchecked.
    /// </summary>
    protected override void OnUpdate() => Checked = FormatterContext.WebObject?.VideoDisplayMode == Zaldaren.Enums.VideoDisplayMode.InNewBrowserWindow;

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);

        // With no selected web object, a check change alters nothing.
        if (FormatterContext.WebObject is not { } formatter)
            return;

        formatter.VideoDisplayMode = Checked ? Zaldaren.Enums.VideoDisplayMode.InNewBrowserWindow : Zaldaren.Enums.VideoDisplayMode.InSlide;
    }
}
