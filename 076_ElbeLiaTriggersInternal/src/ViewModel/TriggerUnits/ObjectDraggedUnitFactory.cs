/*
 * Event unit for the drag-related object list stored in HoverObjectGuids. The setter copies the
 * sequence with ToList, which throws ArgumentNullException on null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class ObjectDraggedUnitFactory : TriggerUnitFactory<IEnumerable<Guid>>
    {
        protected override bool IsEventUnit => true;

        public ObjectDraggedUnitFactory(TriggerUnit<IEnumerable<Guid>>.Factory factory) : base(factory)
        {
        }

        protected override IEnumerable<Guid> Getter(ITrigger trigger) => trigger.HoverObjectGuids;

        protected override void Setter(IEnumerable<Guid> value, ITrigger trigger) => trigger.HoverObjectGuids = value.ToList();
    }
}
