/*
 * Maps xAPI verb values to localised display names and offers them in a combo box for a trigger's
 * verb unit. The extension method returns either the normal or the Upper resource string for each
 * verb; the block shows the current verb in its normal form while listing every enum value by its
 * Upper name.
 */
using Drawing = System.Drawing;
using Enums = Zaldaren.Enums;
using System.Collections.Generic;
using System;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal static class XApiVerbExtensions
{
    /// <summary>
    /// Throws ArgumentOutOfRangeException for any value without a case, so a verb added to the enum
    /// needs a mapping here or both DisplayText and GetOptions will throw.
    /// </summary>
    public static string GetDisplayName(this Enums.XApiVerb xApiVerb, bool upperCase = false)
    {
        return xApiVerb switch
        {
            Enums.XApiVerb.Completed => upperCase ? Properties.Resources.CompletedXApiVerbUpper : Properties.Resources.CompletedXApiVerb,
            Enums.XApiVerb.Passed => upperCase ? Properties.Resources.PassedXApiVerbUpper : Properties.Resources.PassedXApiVerb,
            Enums.XApiVerb.Failed => upperCase ? Properties.Resources.FailedXApiVerbUpper : Properties.Resources.FailedXApiVerb,
            Enums.XApiVerb.Abandoned => upperCase ? Properties.Resources.AbandonedXApiVerbUpper : Properties.Resources.AbandonedXApiVerb,
            Enums.XApiVerb.Waived => upperCase ? Properties.Resources.WaivedXApiVerbUpper : Properties.Resources.WaivedXApiVerb,
            Enums.XApiVerb.Terminated => upperCase ? Properties.Resources.TerminatedXApiVerbUpper : Properties.Resources.TerminatedXApiVerb,
            Enums.XApiVerb.Satisfied => upperCase ? Properties.Resources.SatisfiedXApiVerbUpper : Properties.Resources.SatisfiedXApiVerb,
            Enums.XApiVerb.Experienced => upperCase ? Properties.Resources.ExperiencedXApiVerbUpper : Properties.Resources.ExperiencedXApiVerb,
            Enums.XApiVerb.Attempted => upperCase ? Properties.Resources.AttemptedXApiVerbUpper : Properties.Resources.AttemptedXApiVerb,
            Enums.XApiVerb.Progressed => upperCase ? Properties.Resources.ProgressedXApiVerbUpper : Properties.Resources.ProgressedXApiVerb,
            Enums.XApiVerb.Viewed => upperCase ? Properties.Resources.ViewedXApiVerbUpper : Properties.Resources.ViewedXApiVerb,
            Enums.XApiVerb.Interacted => upperCase ? Properties.Resources.InteractedXApiVerbUpper : Properties.Resources.InteractedXApiVerb,
            Enums.XApiVerb.Answered => upperCase ? Properties.Resources.AnsweredXApiVerbUpper : Properties.Resources.AnsweredXApiVerb,
            Enums.XApiVerb.Attended => upperCase ? Properties.Resources.AttendedXApiVerbUpper : Properties.Resources.AttendedXApiVerb,
            Enums.XApiVerb.Commented => upperCase ? Properties.Resources.CommentedXApiVerbUpper : Properties.Resources.CommentedXApiVerb,
            Enums.XApiVerb.Asked => upperCase ? Properties.Resources.AskedXApiVerbUpper : Properties.Resources.AskedXApiVerb,
            _ => throw new ArgumentOutOfRangeException(nameof(xApiVerb), xApiVerb, null)
        };
    }
}

/// <summary>
/// Combo box for a trigger's xAPI verb that is always treated as assigned.
/// </summary>
internal sealed class XApiVerbBlock : ComboBoxBlock
{
    private readonly ITriggerUnit<Zaldaren.Enums.XApiVerb> triggerUnit;

    /// <summary>
    /// Uses the normal, non-Upper name of the unit's current verb.
    /// </summary>
    public override string DisplayText =>
        triggerUnit.GetCurrent(Trigger)
                   .GetDisplayName();

    public override bool IsAssigned => true;

    /// <summary>
    /// Assigned values are drawn in the list styles' value font colours, selected and unselected.
    /// </summary>
    protected override Drawing.Color AssignedColor => TriggersListStyles.ValueFontColor;

    protected override Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

    public XApiVerbBlock(ITrigger trigger, ITriggerUnit<Zaldaren.Enums.XApiVerb> triggerUnit) : base(trigger) =>
        this.triggerUnit = triggerUnit;

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        // Lists every enum value ordered by its Upper display name; OrderBy without a comparer
        // uses the current culture's string comparison, so order follows the localised text, not
        // the numeric value.
        List<ITriggerOption> options = [];
        foreach (Zaldaren.Enums.XApiVerb xApiVerb in Enum.GetValues(typeof(Zaldaren.Enums.XApiVerb))
            .Cast<Zaldaren.Enums.XApiVerb>()
            .OrderBy(verb => verb.GetDisplayName(true)))
        {
            // The checked state compares against the trigger's XApiStatementVerb property rather
            // than the unit's current value, and the hint text is null.
            options.Add(new TriggerOption(xApiVerb.GetDisplayName(true), null, xApiVerb == Trigger.XApiStatementVerb,
                CreateUnitChangeAction(triggerUnit, xApiVerb)));
        }

        return options;
    }
}
