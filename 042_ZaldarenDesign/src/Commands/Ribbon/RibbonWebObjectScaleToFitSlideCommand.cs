/*
 * Checkbox command for whether the selected web object scales to fit the slide. It is enabled only
 * for a web object shown in the slide. Checked follows ScaleToFitSlide, and a check change writes
 * the value back. Execution does nothing.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using System;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectScaleToFitSlideCommand : BaseCommand
{
    public override string Text => Resources.RibbonWebObjectScaleToFitSlideCommandText;

    public override string ToolTipTitle => Resources.RibbonWebObjectScaleToFitSlideCommandTooltip;

    public RibbonWebObjectScaleToFitSlideCommand() => Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = FormatterContext.WebObject?.VideoDisplayMode == VideoDisplayMode.InSlide;
        // The null-conditional read gives a nullable bool, so no selected web object shows as
        // unchecked.
        Checked = FormatterContext.WebObject?.ScaleToFitSlide ?? false;
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);

        // With no selected web object, a check change alters nothing.
        if (FormatterContext.WebObject is not { } webObject)
            return;

        webObject.ScaleToFitSlide = Checked;
    }
}
