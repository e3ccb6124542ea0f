/*
 * Builds the combo-box choices for which emphasis animation a trigger plays on its target shape.
 * The shape comes from the trigger's EmphasizeShapeGuid. The list shows that shape's existing
 * emphasis animations, then one creation option per emphasis kind the shape lacks, all after an
 * unassigned entry. Picking an existing animation goes through the trigger unit. Picking a
 * creation option adds the animation to the shape and writes its Guid straight onto the trigger.
 */
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Windows.Forms;

using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetEmphasisAnimationBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<IEmphasisAnimation> triggerUnit;

        /// <summary>
        /// Shows the localized name of the current animation's emphasis kind, or the Unassigned
        /// text when the unit returns null.
        /// </summary>
        public override string DisplayText => triggerUnit.GetCurrent(Trigger)?.EmphasisType.GetLocalizedDescription() ?? Zaldaren.Design.Properties.Resources.Unassigned;
        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;

        private IShape TargetShape
        {
            get
            {
                // Null when there is no trigger or FindShape finds nothing for EmphasizeShapeGuid;
                // GetOptions then yields only the unassigned entry.
                return Trigger?.FindShape(Trigger.EmphasizeShapeGuid);
            }
        }

        public TargetEmphasisAnimationBlock(ITrigger trigger, ITriggerUnit<IEmphasisAnimation> triggerUnit)
            : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            List<ITriggerOption> options = new List<ITriggerOption>();
            IShape targetShape = TargetShape;

            if (targetShape !=null) {
                // Existing animations are sorted by display name with NaturalStringComparer; each
                // is marked selected when its Guid matches the current value.
                options.AddRange(targetShape?.EmphasisAnimations
                    .Select(emphasisAnimation => new TriggerOption(
                        displayName: emphasisAnimation.EmphasisType.GetLocalizedDescription(),
                        editorGroup: emphasisAnimation.EditorGroup,
                        isSelected: IsSelected(emphasisAnimation),
                        selectedAction: this.CreateUnitChangeAction(triggerUnit, emphasisAnimation), true))
                    .OrderBy(option => option.DisplayName, new NaturalStringComparer() ));
                options.AddRange(GenerateAuthoringOptions(targetShape));
            }

            // Null is the value the unassigned entry stands for, the same null that IsAssigned
            // treats as unassigned.
            return this.PrependUnassignedOption(triggerUnit, null, options);
        }

        private IEnumerable<ITriggerOption> GenerateAuthoringOptions([NotNull] IShape shape)
        {
            // Yields one option per ShapeEmphasisAnimation value not yet used on the shape. For
            // example, with four enum values and one already on the shape, three creation options
            // result. ToList fixes this set when the options are built, not when one is picked.
            return (shape == null) ? Enumerable.Empty<ITriggerOption>() :
                (Enum.GetValues(typeof(ShapeEmphasisAnimation))).OfType<ShapeEmphasisAnimation>()
                .Where(emphasisType => shape.EmphasisAnimations.All(a => a.EmphasisType != emphasisType))
                .Select(emphasisType =>
                    new TriggerOption(
                        displayName: emphasisType.GetLocalizedDescription(),
                        editorGroup: Zaldaren.Design.Properties.Resources.NewEmphasisAnimation, isSelected: false, selectedAction: () => {
                            // The new animation's Guid is set on the trigger directly, not through
                            // the trigger unit, so it becomes the current choice.
                            IEmphasisAnimation model = shape.AddEmphasisAnimation(emphasisType);
                            Trigger.EmphasisAnimationGuid = model.Guid;
                    }, true))
                .ToList<ITriggerOption>();
        }

        private bool IsSelected(IEmphasisAnimation emphasisAnimation)
        {
            if (triggerUnit.GetCurrent(Trigger) == null) {
                return false;
            }
            // Selection compares Guids, so a different instance of the same animation still counts
            // as selected.
            return triggerUnit.GetCurrent(Trigger).Guid.Equals(emphasisAnimation.Guid);
        }
    }
}
