/*
 * Points the multiple-shape base at the trigger's StopIntersectObjectGuids. Reading that property
 * returns the trigger's list, and writing it replaces the list. CreateUnit supplies the unit that
 * ObjectStopsIntersectingUnitFactory resolves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;
using JetBrains.Annotations;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectStopsIntersectingTriggerLines : MultipleShapeTriggerLinesBase
    {
        protected override IEnumerable<Guid> ShapeGuids
        {
            get { return Trigger.StopIntersectObjectGuids; }
            // ToList copies the incoming sequence, so the trigger keeps a concrete list. Without
            // the copy it would hold a lazy query that could be re-run or change later.
            set { Trigger.StopIntersectObjectGuids = value.ToList(); }
        }

        public ObjectStopsIntersectingTriggerLines(
            [NotNull]ITriggerParser triggerParser, 
            [NotNull]ITrigger trigger, 
            [NotNull]Grouping grouping, 
            [NotNull]IResolver resolver,
			[NotNull]ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
        }

        /// <summary>
        /// The unit's value type, IEnumerable&lt;Guid&gt;, matches ShapeGuids.
        /// </summary>
        protected override ITriggerUnit<IEnumerable<Guid>> CreateUnit() 
            => ResolveUnit<ObjectStopsIntersectingUnitFactory, IEnumerable<Guid>>();
    }
}
