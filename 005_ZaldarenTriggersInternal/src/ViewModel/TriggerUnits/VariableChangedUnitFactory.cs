/*
 * Reads and writes which variable an event trigger watches for changes, stored as
 * VariableChangeGuid.
 */
using System;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class VariableChangedUnitFactory : TriggerUnitFactory<IVariable>
    {
        protected override Grouping Grouping => Grouping.SourceObjectEvent;

        public VariableChangedUnitFactory(ITriggerUnitRulesService triggerUnitRulesService) : base(
            triggerUnitRulesService)
        {
        }

        protected override IVariable Getter(ITrigger trigger)
        {
            // Null when no variable in the trigger matches the guid; throws if more than one does.
            return trigger.Variables.SingleOrDefault(variable => variable.Guid.Equals(trigger.VariableChangeGuid));
        }

        protected override void Setter(IVariable value, ITrigger trigger)
        {
            // Null is stored as Guid.Empty.
            trigger.VariableChangeGuid = value?.Guid ?? Guid.Empty;
        }
    }
}
