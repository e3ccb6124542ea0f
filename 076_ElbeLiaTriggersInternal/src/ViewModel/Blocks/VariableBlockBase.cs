/*
 * Base for combo boxes that pick a variable for a trigger unit. The flat and grouped option lists
 * come from one object built on first use from the trigger's variables, with an entry that creates
 * a new variable and assigns it. Subclasses can narrow the listed variables and choose the data
 * type used when creating one.
 */
using Zaldaren.Collections;
using Zaldaren.Design.Triggers;
using System;
using System.Collections.Generic;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal abstract class VariableBlockBase : ComboBoxBlock
{
    /// <summary>
    /// Built only when options are first requested, then shared by GetOptions and
    /// GetGroupedOptions; it is assigned only in the constructor, so the options are never rebuilt
    /// for this block.
    /// </summary>
    private Lazy<GroupedVariableOptions> groupedVariableOptionsLazy;
    private readonly ITriggerUnit<IVariableWrapper> triggerUnit;

    protected virtual Enums.VariableDataType? VariableCreationDataTypeFilter { get; }

    protected VariableBlockBase(ITrigger trigger, ITriggerUnit<IVariableWrapper> triggerUnit)
        : base(trigger)
    {
        this.triggerUnit = triggerUnit;

        groupedVariableOptionsLazy = new Lazy<GroupedVariableOptions>(CreateGroupedVariableOptions);
    }

    private GroupedVariableOptions CreateGroupedVariableOptions() =>
        new(GetVariablesForOptions(), CreateNewVariableAction(), v => IsCurrentVariable(v),
            CreateSelectVariableAction, Trigger.Slide);

    protected override IEnumerable<ITriggerOption> GetOptions() => groupedVariableOptionsLazy.Value.All;

    protected override IEnumerable<ITriggerOption> GetGroupedOptions() => groupedVariableOptionsLazy.Value.Grouped;

    protected virtual IEnumerable<IVariableWrapper> GetVariablesForOptions() => Trigger.Variables;

    /// <summary>
    /// Creation runs inside a trigger change action on the legacy trigger's history data; if
    /// CreateVariable returns null, nothing is assigned.
    /// </summary>
    private System.Action CreateNewVariableAction() =>
        CreateTriggerChangeAction((Zaldaren.Model.IHistoryData)Trigger.LegacyTrigger, () =>
        {
            IVariableWrapper variable = Trigger.CreateVariable(VariableCreationDataTypeFilter);
            if (variable is not null)
            {
                AssignCreatedVariable(variable);
            }
        });

    protected void AssignCreatedVariable(IVariableWrapper variable) =>
        triggerUnit.SetValue(Trigger, variable);

    private System.Action CreateSelectVariableAction(IVariableWrapper variable) =>
        this.CreateUnitChangeAction(triggerUnit, variable);

    /// <summary>
    /// Compares the Guids of both variables through their collection-item view; with no current
    /// value the result is false.
    /// </summary>
    private bool IsCurrentVariable(IVariable? variable)
    {
        ICollectionItem? current = (ICollectionItem?)triggerUnit.GetCurrent(Trigger);
        return current is not null &&
               current.Guid.Equals(((ICollectionItem)variable).Guid);
    }
}
