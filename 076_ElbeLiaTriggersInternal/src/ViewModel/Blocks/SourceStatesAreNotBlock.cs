/*
 * Combo-box block offering "is" and "is not" for a state condition, with fixed label text from the
 * caller. When StateChangeTriggerHelper reports that the trigger's not-logic is flipped, FlipValue
 * maps each option's value both when storing it and when testing selection. The option labelled
 * "is" then stores the flipped value.
 */
using System.Linq;
using Zaldaren.Design;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System.Collections.Generic;
using Enums;
using Properties = Zaldaren.Design.Properties.Resources;

internal sealed class SourceStatesAreNotBlock : ComboBoxBlock
{
    private readonly ITriggerUnit<TriggerWizardAreNot> triggerUnit;
    public override string DisplayText { get; }
    public override bool IsAssigned => true;

    public SourceStatesAreNotBlock(ITrigger trigger, string displayText, ITriggerUnit<TriggerWizardAreNot> triggerUnit) : base(trigger)
    {
        this.triggerUnit = triggerUnit;
        DisplayText = displayText;
    }

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        return Zaldaren.EnumHelper.GetValues<TriggerWizardAreNot>().Select(CreateTriggerOption).Cast<ITriggerOption>().ToList();
    }

    private TriggerOption CreateTriggerOption(TriggerWizardAreNot areNot)
    {
        return new TriggerOption(
            areNot == TriggerWizardAreNot.IsAre ? Properties.CapitalIs : Properties.CapitalIsNot,
            string.Empty, IsSelected(areNot),
            CreateUnitChangeAction(
                triggerUnit,
                StateChangeTriggerHelper.IsNotLogicFlipped(Trigger) ? StateChangeTriggerHelper.FlipValue(areNot) : areNot));
    }

    /// <summary>
    /// This mirrors the mapping in CreateTriggerOption, so the option that would store the current
    /// value is the one shown as selected.
    /// </summary>
    private bool IsSelected(TriggerWizardAreNot areNot) => triggerUnit.GetCurrent(Trigger) == (StateChangeTriggerHelper.IsNotLogicFlipped(Trigger)
        ? StateChangeTriggerHelper.FlipValue(areNot)
        : areNot);
}
