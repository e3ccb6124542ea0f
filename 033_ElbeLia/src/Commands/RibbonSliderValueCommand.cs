/*
 * Adapts the control-variable value ribbon command to sliders. It reports whether exactly one
 * slider is selected and exposes the slider variable and the selected control. It reads and writes
 * the value through exFormatterContext, and falls back to the selected slider's own Value as the
 * default.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using static ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public class RibbonSliderValueCommand : RibbonControlVariableValueCommand
{
    protected RibbonSliderValueCommand()
    {
    }

    public override string Text
    {
        get { return InitialColon; }
    }

    protected override string TransactionName
    {
        get { return SliderInitialValue; }
    }

    protected override bool IsSingleControlInstanceSelected
    {
        // A single selected shape is not enough on its own, because that shape might not be a
        // slider.
        get { return FormatterContext.Shapes.Count == 1 && exFormatterContext.SelectedSlider != null; }
    }

    protected override IControlVariable CurrentControlVariable
    {
        get { return exFormatterContext.SliderVariable; }
    }

    protected override IVariableControl SelectedVariableControl
    {
        // The as cast yields null when the selected slider does not implement IVariableControl.
        get { return exFormatterContext.SelectedSlider as IVariableControl; }
    }

    protected override float? Value
    {
        get { return exFormatterContext.SliderValue; }
        set { exFormatterContext.SliderValue = value; }
    }

    protected override float DefaultValue
    {
        get { return exFormatterContext.SelectedSlider.Value; }
    }
}
