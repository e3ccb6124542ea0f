/*
 * Adapts the control-variable ribbon command to sliders. It supplies the transaction name, the
 * selected slider as the variable control, the slider variable from exFormatterContext, and a
 * check that exactly one shape is selected and it is a slider.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using static ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonSliderVariableCommand : RibbonControlVariableCommand
{
    protected override string TransactionName
    {
        get { return SliderVariable; }
    }

    protected override IVariableControl Control
    {
        // The as cast yields null when the selected slider does not implement IVariableControl.
        get { return exFormatterContext.SelectedSlider as IVariableControl; }
    }

    protected override bool IsSingleControlInstanceSelected
    {
        get { return FormatterContext.Shapes.Count == 1 && exFormatterContext.SelectedSlider != null; }
    }

    protected override IControlVariable CurrentControlVariable
    {
        get { return exFormatterContext.SliderVariable; }
    }
}
