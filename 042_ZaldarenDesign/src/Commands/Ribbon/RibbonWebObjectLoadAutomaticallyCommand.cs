/*
 * Checkbox command that chooses whether the selected web object loads automatically or when
 * clicked. Each update sets Checked from LoadMode, and a check change writes the mode back.
 * Execution does nothing, and Enabled is never set here.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using System;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectLoadAutomaticallyCommand : BaseCommand
{
    public override string Text => Resources.RibbonWebObjectLoadAutomaticallyCommandText;

    public override string ToolTipTitle => Resources.RibbonWebObjectLoadAutomaticallyCommandToolTip;

    public RibbonWebObjectLoadAutomaticallyCommand() => Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;

    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// With no web object, the comparison is false, so the box shows unchecked.
    /// </summary>
    protected override void OnUpdate() => Checked = FormatterContext.WebObject?.LoadMode == PlayMovie.Automatically;

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);

        // With no selected web object, a check change alters nothing.
        if (FormatterContext.WebObject is not { } formatter)
            return;

        // Unchecking always writes WhenClicked, replacing any other mode the object had, such as
        // Custom.
        formatter.LoadMode = Checked ? PlayMovie.Automatically : Zaldaren.Enums.PlayMovie.WhenClicked;
    }
}
