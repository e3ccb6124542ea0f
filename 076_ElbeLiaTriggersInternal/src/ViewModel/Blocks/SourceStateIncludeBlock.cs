/*
 * Combo-box block for choosing whether all, at least one, or none of the source objects must
 * match. Its label is fixed text from the caller, and it always counts as assigned. There is one
 * option for each TriggerWizardInclude value, and an option is selected when it equals the unit's
 * current value.
 */
using Zaldaren.Design;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System.Linq;
using System;
using System.Collections.Generic;
using Enums;
using Properties = Zaldaren.Design.Properties.Resources;

internal sealed class SourceStateIncludeBlock : ComboBoxBlock
{
    private readonly ITriggerUnit<TriggerWizardInclude> triggerUnit;
    public override string DisplayText { get; }
    public override bool IsAssigned => true;

    public SourceStateIncludeBlock(ITrigger trigger, string displayText, ITriggerUnit<TriggerWizardInclude> triggerUnit) : base(trigger)
    {
        this.triggerUnit = triggerUnit;
        DisplayText = displayText;
    }

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        // The options follow the order in which the enum helper returns the values. No unassigned
        // entry is added.
        return Zaldaren.EnumHelper.GetValues<TriggerWizardInclude>().Select(include => new TriggerOption(GetDisplayName(include), string.Empty, IsSelected(include), CreateUnitChangeAction(triggerUnit, include)));
    }

    private bool IsSelected(TriggerWizardInclude include) => triggerUnit.GetCurrent(Trigger).Equals(include);

    private static string GetDisplayName(TriggerWizardInclude include)
    {
        return include switch
        {
            TriggerWizardInclude.includeAll => Properties.All,
            TriggerWizardInclude.includeAnyOf => Properties.AtLeastOne,
            TriggerWizardInclude.includeNoneOf => Zaldaren.Design.Properties.Resources.None,
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
