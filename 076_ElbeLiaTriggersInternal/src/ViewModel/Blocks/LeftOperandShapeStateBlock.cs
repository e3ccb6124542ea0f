/*
 * Left operand that offers only object states, shown in object colors. IsAssigned is computed once
 * at construction, while DisplayText re-resolves the shape on each read.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class LeftOperandShapeStateBlock(ITrigger trigger, IConditionItem condition) : LeftOperandBlockBase(trigger, condition)
{
    public override string DisplayText => ShapeStateDisplayText;

    public override bool IsAssigned { get; } = trigger.FindShape(condition.ShapeGuid) is not null;

    protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;
    protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;
    protected override IEnumerable<ITriggerOption> GetOptions() => GetShapeOptions();
}
