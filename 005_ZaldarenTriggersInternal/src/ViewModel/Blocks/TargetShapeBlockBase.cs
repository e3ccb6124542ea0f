/*
 * Abstract base for trigger blocks that target a shape. It reports the block as assigned while the
 * selected shape can still be found, and lists one highlight option per action-target shape.
 * Subclasses supply the selected id, selection test, set action and unassigned entry.
 */
namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using Zaldaren.Design;

    abstract internal class TargetShapeBlockBase : TargetObjectBlockBase
    {
        protected abstract Guid SelectedGuid { get; }
        protected abstract Action CreateSetAction(IShape shape);
        protected abstract bool IsSelected(IShape shape);
        protected abstract IEnumerable<ITriggerOption> PrependUnassignedOption(IEnumerable<ITriggerOption> options);

        public override bool IsAssigned
        {
            get
            {
                // An empty id means nothing was chosen, so the lookup is skipped.
                if (this.SelectedGuid.Equals(Guid.Empty)) return false;
                // A stored id whose shape no longer exists also counts as unassigned.
                return Trigger.FindShape(this.SelectedGuid) != null;
            }
        }

        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;

        protected TargetShapeBlockBase(ITrigger trigger, ITriggerObject targetObjectComponent, Grouping grouping)
            : base(trigger, targetObjectComponent, grouping)
        {
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Options keep the order of ActionTargetShapes, with the subclass deciding what goes
            // in front.
            return PrependUnassignedOption(Trigger.ActionTargetShapes.Select(CreateHighlightShapeTriggerOption));
        }

        private HighlightShapeTriggerOption CreateHighlightShapeTriggerOption(IShape shape)
        {
            // The second text names the shape's slide through the formatted resource string.
            return new HighlightShapeTriggerOption(
                shape.DisplayName,
                string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName),
                IsSelected(shape),
                CreateSetAction(shape),
                shape.Guid);
        }
    }
}
