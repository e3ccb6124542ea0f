/*
 * Extension helpers that write a trigger unit's value only when the unit is unset. SetIfDefault
 * treats the type's default as unset, and SetIfEmpty treats a sequence with no elements as unset.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using JetBrains.Annotations;

namespace ElbeLia.Triggers.Internal.ViewModel;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
internal static class TriggerUnitExtensions {
    public static void SetIfDefault<TUnit>(this ITriggerUnit<TUnit> triggerUnit, ITrigger trigger, TUnit value) {
        if (IsUnitDefault(triggerUnit, trigger))
        {
            triggerUnit.SetValue(trigger, value);
        }
    }
    
    /// <summary>
    /// Sets the value only if the current value is empty.
    /// </summary>
    public static void SetIfEmpty<TUnit>(
        this ITriggerUnit<IEnumerable<TUnit>> triggerUnit,
        ITrigger trigger,
        IEnumerable<TUnit> value
        ) {
        if (!triggerUnit.GetCurrent(trigger).Any())
        {
            triggerUnit.SetValue(trigger, value);
        }
    }
    
    /// <summary>
    /// For reference types default is null, so only a null current value counts as unset; for value
    /// types, false or 0 counts as unset and gets overwritten.
    /// </summary>
    private static bool IsUnitDefault<TUnit>(ITriggerUnit<TUnit> triggerUnit, ITrigger trigger) 
        => EqualityComparer<TUnit>.Default.Equals(triggerUnit.GetCurrent(trigger), default);
}
