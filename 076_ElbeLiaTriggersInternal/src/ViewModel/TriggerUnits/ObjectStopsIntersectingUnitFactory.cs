/*
 * Event unit for the list of objects a shape stops intersecting. The setter copies the sequence
 * into StopIntersectObjectGuids with ToList, which throws on null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class ObjectStopsIntersectingUnitFactory : TriggerUnitFactory<IEnumerable<Guid>>
    {
        protected override bool IsEventUnit => true;

        public ObjectStopsIntersectingUnitFactory(TriggerUnit<IEnumerable<Guid>>.Factory factory) : base(factory)
        {
        }

        protected override IEnumerable<Guid> Getter(ITrigger trigger) => trigger.StopIntersectObjectGuids;

        protected override void Setter(IEnumerable<Guid> value, ITrigger trigger) => trigger.StopIntersectObjectGuids = value.ToList();
    }
}
