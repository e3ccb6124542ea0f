/*
 * Presents the jump-to-scene choice as a pair of action sub-type and scene GUID. The getter packs
 * the two trigger fields into a tuple. The setter stores the sub-type first and keeps the GUID
 * only for the Specific sub-type.
 */
using System;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class JumpToSceneUnitFactory : TriggerUnitFactory<Tuple<ActionSubType, Guid>>
    {
        protected override bool IsEventUnit => false;

        public JumpToSceneUnitFactory(TriggerUnit<Tuple<ActionSubType, Guid>>.Factory factory) : base(factory)
        {
        }

        protected override Tuple<ActionSubType, Guid> Getter(ITrigger trigger)
            => Tuple.Create(trigger.ActionSubType, trigger.JumpToSceneGuid);

        protected override void Setter(Tuple<ActionSubType, Guid> value, ITrigger trigger)
        {
            trigger.ActionSubType = value.Item1;

            // The check uses the sub-type just stored. For example, a value of (a non-Specific
            // sub-type, some GUID) saves that sub-type and Guid.Empty.
            if (trigger.ActionSubType != ActionSubType.Specific)
            {
                trigger.JumpToSceneGuid = Guid.Empty;
                return;
            }

            trigger.JumpToSceneGuid = value.Item2;
        }
    }
}
