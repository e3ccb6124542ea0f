/*
 * Link-styled combo-box block for choosing the operator of a state assignment. It is always
 * assigned, is editable, and shows label text from the caller. It lists every StateOperators value
 * by its display name and marks the one equal to the unit's current operator. Choosing one writes
 * it through the operator unit.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System.Linq;
using System;
using System.Collections.Generic;
using Enums;

internal class StateAssignmentOperatorBlock : ComboBoxBlock
{
    private readonly ITriggerUnit<StateOperators> triggerOperatorUnit;
    public override string DisplayText { get; }
    public override bool IsEditable { get; }
    public override bool IsAssigned => true;
    public override FontStyle FontStyle => FontStyle.Link;

    public StateAssignmentOperatorBlock(ITrigger trigger, string displayText, ITriggerUnit<StateOperators> triggerOperatorUnit) : base(trigger)
    {
        this.triggerOperatorUnit = triggerOperatorUnit;
        DisplayText = displayText;
        IsEditable = true;
    }

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        // Options are sorted by their display text, so the list does not follow the order in which
        // the enum declares its values.
        return Enum.GetValues(typeof(StateOperators))
                .Cast<StateOperators>()
                .Select(value => new TriggerOption(OperatorsExtensions.GetDisplayName(value), string.Empty, IsSelected(value), CreateUnitChangeAction(triggerOperatorUnit, value)))
                .OrderBy(option => option.DisplayName, new NaturalStringComparer());
    }

    private bool IsSelected(StateOperators value) => triggerOperatorUnit.GetCurrent(Trigger) == value;
}
