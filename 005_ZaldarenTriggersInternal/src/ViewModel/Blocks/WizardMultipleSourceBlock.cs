/*
 * One entry in a trigger's list of event sources, showing the source object's block text. Remove
 * takes the source's Guid out of the unit's Guid set. Choosing another shape swaps it: the old
 * Guid is removed and the new one appended, while choosing the same shape does nothing.
 * State-change triggers extend this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    // ReSharper disable once ClassNeverInstantiated.Global - Instantiated by trigger model!
    internal class WizardMultipleSourceBlock : WizardMultipleSourceBlockBase
    {
        private readonly ITriggerObject source;

        public override bool IsAssigned { get { return true; } }
        public override string DisplayText { get { return source.BlockText; } }
        public override bool CanRemove { get { return true; } }

        public WizardMultipleSourceBlock(ITrigger trigger, ITriggerObject source, ITriggerUnit<System.Collections.Generic.IEnumerable<System.Guid>> triggerUnit) : base(trigger, triggerUnit)
        {
            this.source = source;
        }

        public override void Remove()
        {
            TriggerUnit.SetValue(Trigger, TriggerUnit.GetCurrent(Trigger).Except(new[] { source.Guid }));
        }

        protected override HighlightShapeTriggerOption CreateShapeOption(IShape shape)
        {
            return new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), shape.Guid.Equals(source.Guid), () =>
            {
                if (shape.Guid.Equals(source.Guid))
                {
                    return;
                }
                // Except works as a set operation, so it also collapses any duplicate Guids left
                // in the sequence.
                TriggerUnit.SetValue(Trigger, TriggerUnit.GetCurrent(Trigger).Except(new[] { source.Guid }).Concat(new[] { shape.Guid }));
            }, shape.Guid);
        }
    }
}
