/*
 * Adapts the draggable-control update-action ribbon command to sliders. It supplies the
 * transaction name from the Slider resource, the selected sliders as the controls to act on, and
 * the slider lookup that turns an update action into its description.
 */
using Zaldaren.Enums;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Shapes.Controls;
using System;
using System.Collections.Generic;
using static ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class RibbonSliderUpdateActionCommand : RibbonDraggableControlUpdateActionCommand
{
    protected override string TransactionName
    {
        get { return Slider; }
    }

    protected override IEnumerable<Zaldaren.Design.Shapes.Controls.IUpdateActionControl> UpdateActionControls
    {
        // Read from exFormatterContext on each access, so the controls follow the live selection.
        get { return exFormatterContext.SelectedSliders; }
    }

    protected override Func<DraggableControlUpdateAction, string> UpdateActionDescriptionLookup
    {
        get { return SliderUpdateActionInfo.GetDescription; }
    }
}
