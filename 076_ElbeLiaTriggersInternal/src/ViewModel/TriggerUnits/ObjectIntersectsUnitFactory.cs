/*
 * Event unit for the list of objects a shape must intersect. The setter copies the sequence into
 * IntersectObjectGuids with ToList, which throws on null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class ObjectIntersectsUnitFactory : TriggerUnitFactory<IEnumerable<Guid>>
    {
        protected override bool IsEventUnit => true;

        public ObjectIntersectsUnitFactory(TriggerUnit<IEnumerable<Guid>>.Factory factory) : base(factory)
        {
        }

        protected override IEnumerable<Guid> Getter(ITrigger trigger) => trigger.IntersectObjectGuids;

        protected override void Setter(IEnumerable<Guid> value, ITrigger trigger) => trigger.IntersectObjectGuids = value.ToList();
    }
}
