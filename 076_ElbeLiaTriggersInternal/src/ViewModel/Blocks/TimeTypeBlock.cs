/*
 * Presents a two-choice combo box that sets a trigger's boolean unit to either a time-based
 * setting (false) or a cue-point setting (true), labelled from resources unless a fixed display
 * text was passed in.
 */
using ElbeLia.Triggers.Properties;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class TimeTypeBlock : ComboBoxBlock
{
    private readonly ITriggerUnit<bool> triggerUnit;
    private readonly string? displayText;

    /// <summary>
    /// A non-null displayText from the constructor always wins; otherwise true shows the cue-point
    /// label and false shows the time label.
    /// </summary>
    public override string DisplayText => displayText
                                          ?? (triggerUnit.GetCurrent(Trigger)
                                              ? Zaldaren.Design.Properties.Resources.TriggerCuePoint
                                              : WizardResources.TriggerWizardTime);

    public override bool IsAssigned => true;

    public TimeTypeBlock(ITrigger trigger, string? displayText, ITriggerUnit<bool> triggerUnit) : base(trigger)
    {
        this.triggerUnit = triggerUnit;
        this.displayText = displayText;
    }

    /// <summary>
    /// Each option is checked when the unit's current value equals it, and its action writes that
    /// value through the unit.
    /// </summary>
    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        yield return new TriggerOption(WizardResources.TriggerWizardTime, string.Empty,
            triggerUnit.GetCurrent(Trigger) == false, CreateSetAction(false));

        yield return new TriggerOption(Zaldaren.Design.Properties.Resources.TriggerCuePoint, string.Empty,
            triggerUnit.GetCurrent(Trigger) == true, CreateSetAction(true));
    }

    private System.Action CreateSetAction(bool value) =>
        triggerUnit.CreateSetAction(Trigger, value);
}
