/*
 * Base for blocks that pick several shapes at once, stored as a Guid set through a trigger unit.
 * Each included shape, by default the trigger's event source shapes, becomes a multi-select option
 * with add, remove and is-selected callbacks. Each add or remove reads the current set, builds a
 * new one and commits it in its own history transaction. The block is editable only when there is
 * at least one shape to offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal abstract class MultipleShapeBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<IEnumerable<Guid>> triggerUnit;

        public override bool MultipleSelection => true;
        public override bool IsAssigned => SelectedShapes.Any();
        protected override bool IsEditable => IncludedShapes.Any();
        /// <summary>
        /// Guids whose shape can no longer be found are skipped, so stale entries do not make the
        /// block count as assigned.
        /// </summary>
        protected IEnumerable<IShape> SelectedShapes => triggerUnit.GetCurrent(Trigger).Select(guid => Trigger.FindShape(guid)).Where(shape => shape != null);

        public override FontStyle FontStyle => FontStyle.Normal;

        protected virtual IEnumerable<IShape> IncludedShapes => Trigger.EventSourceShapes;

        protected MultipleShapeBlock(ITrigger trigger, ITriggerUnit<IEnumerable<Guid>> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Selection is passed as a callback, so it is read each time it is queried rather than
            // fixed when the options are built.
            return
                IncludedShapes.Select(
                                      shape => new MultipleShapeTriggerOption(
                                                                              shape.DisplayName,
                                                                              string.Format(Resources.ObjectsOnX, shape.Slide.DisplayName),
                                                                              () => AddShapeGuid(shape.Guid),
                                                                              shape.Guid,
                                                                              () => IsShapeSelected(shape.Guid),
                                                                              () => RemoveShapeGuid(shape.Guid)));
        }

        private void AddShapeGuid(Guid guid)
        {
            // Distinct keeps the set free of duplicates; adding a Guid that is already present
            // commits the same set again.
            CreateUnitChangeAction(triggerUnit, triggerUnit.GetCurrent(Trigger).Concat(new[] { guid }).Distinct()).Invoke();
        }

        private void RemoveShapeGuid(Guid guid)
        {
            // Except removes every copy of the Guid and also drops duplicates among the rest.
            // Removing a Guid that is not present commits the set unchanged.
            CreateUnitChangeAction(triggerUnit, triggerUnit.GetCurrent(Trigger).Except(new[] { guid })).Invoke();
        }

        private bool IsShapeSelected(Guid guid)
        {
            return triggerUnit.GetCurrent(Trigger).Contains(guid);
        }
    }
}
