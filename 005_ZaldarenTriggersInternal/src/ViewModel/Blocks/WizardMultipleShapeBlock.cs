/*
 * One entry in the multi-shape list of a drag-and-drop or intersection trigger, standing for a
 * shape already chosen. Remove drops that shape's Guid from the unit's set. Choosing another shape
 * in the drop-down replaces it: the old Guid is taken out and the new one appended, so the entry
 * moves to the end of the sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    // ReSharper disable once ClassNeverInstantiated - Instantiated by trigger model!
    internal sealed class WizardMultipleShapeBlock : WizardMultipleSourceBlockBase
    {
        /// <summary>
        /// The shape this entry stands for; its Guid is what Remove and a replacement take out of
        /// the set.
        /// </summary>
        private readonly IShape selectedShape;

        public override string DisplayText
        {
            get { return selectedShape.DisplayName; }
        }

        public override bool IsAssigned
        {
            get { return true; }
        }

        public override bool CanRemove { get { return true; } }

        protected override IEnumerable<IShape> IncludedShapes
        {
            get { return TriggerObjectHelper.GetDragDropOrIntersectionShapes(Trigger); }
        }

        public WizardMultipleShapeBlock(ITrigger trigger, ITriggerUnit<IEnumerable<System.Guid>> triggerUnit, IShape selectedShape) : base(trigger, triggerUnit)
        {
            this.selectedShape = selectedShape;
        }

        public override void Remove()
        {
            TriggerUnit.SetValue(Trigger, TriggerUnit.GetCurrent(Trigger).Except(new[] { selectedShape.Guid }));
        }

        protected override HighlightShapeTriggerOption CreateShapeOption(IShape shape)
        {
            return new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), shape.Guid.Equals(selectedShape.Guid), () =>
            {
                // Choosing the shape already held returns early and leaves the set as it is.
                if (shape.Guid.Equals(selectedShape.Guid))
                {
                    return;
                }
                TriggerUnit.SetValue(Trigger, TriggerUnit.GetCurrent(Trigger).Except(new[] {selectedShape.Guid}).Concat(new[] {shape.Guid}));
            }, shape.Guid);
        }
    }
}
