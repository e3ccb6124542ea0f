/*
 * Base for blocks whose target is one of the trigger's action target shapes. Subclasses supply how
 * the selected Guid is read, how selection is tested, how the set action and the unassigned entry
 * are built. This class turns each action target shape into a sorted highlight option labelled
 * with its slide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class TargetShapeBlockBase : TargetObjectBlockBase
    {
        public override bool IsAssigned { get; }

        protected TargetShapeBlockBase(ITrigger trigger, ITriggerObject targetObjectComponent, Func<Guid> getSelectedGuid)
            : base(trigger, targetObjectComponent)
        {
            // Evaluated once while the base constructor runs, before the derived constructor body,
            // so the delegate must not rely on fields the subclass sets there.
            IsAssigned = GetIsAssigned(getSelectedGuid());
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return this.PrependUnassignedOption(TargetOptions);
        }

        private IEnumerable<ITriggerOption> TargetOptions
            {
            get { 
                // Each option's subtitle is the ObjectsOnX text formatted with the shape's slide
                // name. Options are sorted by shape name before the subclass prepends its
                // unassigned entry.
                var result = Trigger.ActionTargetShapes
                .Select(CreateHighlightShapeTriggerOption)
                .OrderBy(options => options.DisplayName, new Zaldaren.Design.Triggers.NaturalStringComparer());
                return result;
            }
        }


        private HighlightShapeTriggerOption CreateHighlightShapeTriggerOption(IShape shape) => new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape), CreateSetAction(shape), shape.Guid);
        /// <summary>
        /// Guid.Empty is never assigned. Any other Guid counts only if it belongs to a current
        /// action target shape.
        /// </summary>
        private bool GetIsAssigned(Guid selectedGuid) { 
            if (selectedGuid.Equals(Guid.Empty))
            {
                return false;
            }

            return Trigger.ActionTargetShapes.Any(shape => shape.Guid.Equals(selectedGuid));
        }

       
        protected override System.Drawing.Color AssignedColor => TriggersListStyles.ObjectFontColor;
        protected abstract Action CreateSetAction(IShape shape);
        protected abstract bool IsSelected(IShape shape);
        protected abstract IEnumerable<ITriggerOption> PrependUnassignedOption(IEnumerable<ITriggerOption> options);
    }
}
