/*
 * Adapts the multiple-shape layout to three trigger kinds. Each class reads and writes its shapes
 * from a different guid collection on the trigger: hover objects for dragging, intersect objects
 * for intersection and drop objects for dropping. It resolves its shape unit from the matching
 * factory. The rest of the behaviour comes from MultipleShapeTriggerLinesBase, so the classes
 * differ only in these two bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.Lines;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;

namespace Zaldaren.Triggers.Internal.ViewModel {
    internal sealed class ObjectDraggedTriggerLines : MultipleShapeTriggerLinesBase {
        public ObjectDraggedTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior) { }

        protected override IEnumerable<Guid> ShapeGuids {
            get { return Trigger.HoverObjectGuids; }
            // ToList evaluates the incoming sequence at once, so the trigger stores a list and not
            // a deferred query.
            set { Trigger.HoverObjectGuids = value.ToList(); }
        }

        protected override ITriggerUnit<IEnumerable<Guid>> CreateUnit() {
            // Every call resolves a unit, so each shape block built by the base class gets its own
            // resolved unit.
            return ResolveUnit<ObjectDraggedUnitFactory, IEnumerable<Guid>>();
        }
    }

    internal sealed class ObjectIntersectsTriggerLines : MultipleShapeTriggerLinesBase {
        public ObjectIntersectsTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior) { }

        protected override IEnumerable<Guid> ShapeGuids {
            get { return Trigger.IntersectObjectGuids; }
            // Intersections use the trigger's IntersectObjectGuids as their shape list.
            set { Trigger.IntersectObjectGuids = value.ToList(); }
        }

        protected override ITriggerUnit<IEnumerable<Guid>> CreateUnit() {
            return ResolveUnit<ObjectIntersectsUnitFactory, IEnumerable<Guid>>();
        }
    }

    internal sealed class ObjectDroppedTriggerLines : MultipleShapeTriggerLinesBase {
        public ObjectDroppedTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior) { }

        protected override IEnumerable<Guid> ShapeGuids {
            get { return Trigger.DropObjectGuids; }
            // Drop triggers store their shapes in DropObjectGuids, again materialized as a list.
            set { Trigger.DropObjectGuids = value.ToList(); }
        }

        protected override ITriggerUnit<IEnumerable<Guid>> CreateUnit() {
            return ResolveUnit<DropObjectUnitFactory, IEnumerable<Guid>>();
        }
    }
}
