/*
 * Shared base for blocks in a multi-source list whose value is a set of shape Guids held by the
 * trigger unit. Candidate shapes default to the trigger's event source shapes. GetOptions lists
 * only candidates not yet in the set, and each subclass turns them into options. The block is
 * editable only while at least one such shape exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class WizardMultipleSourceBlockBase : ComboBoxBlock, IWizardMultipleOptionBlock
    {
        public abstract override bool IsAssigned { get; }
        public abstract bool CanRemove { get; }
        public abstract void Remove();
        protected abstract HighlightShapeTriggerOption CreateShapeOption(IShape shape);

        protected override bool IsEditable
        {
            get { return IncludedShapes.Any(shape => !TriggerUnit.GetCurrent(Trigger).Contains(shape.Guid)); }
        }

        protected virtual IEnumerable<IShape> IncludedShapes
        {
            get { return TriggerObjectHelper.GetEventSourceShapes(Trigger); }
        }

        /// <summary>
        /// Exposed to subclasses so that Remove and the option actions update the same set.
        /// </summary>
        protected ITriggerUnit<IEnumerable<Guid>> TriggerUnit { get; }

        protected WizardMultipleSourceBlockBase(ITrigger trigger, ITriggerUnit<IEnumerable<Guid>> triggerUnit) : base(trigger)
        {
            TriggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return IncludedShapes
                .Where(shape => !TriggerUnit.GetCurrent(Trigger).Contains(shape.Guid))
                .Select(CreateShapeOption);
        }
    }
}
