/*
 * Combo-box block that picks which animation of one shape a trigger unit refers to. The choices
 * are the shape's entrance and exit animations, collapsed to one sentinel id per kind, then each
 * motion path under its own Guid, with an Unassigned entry first. The shape is looked up again
 * through Trigger.FindShape on every read, so DisplayText, IsAssigned, IsEditable and GetOptions
 * all follow the current model. GetDisplayText is the one place that turns a stored Guid into a
 * label, and IsAssigned relies on that label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Model.Text;
using Zaldaren.Triggers.Internal;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class AnimationBlock : ComboBoxBlock
    {
        /// <summary>
        /// Fixed sentinel ids stored in the unit in place of a real animation id; they stand for
        /// "the shape's entrance animation" and "the shape's exit animation", while motion paths
        /// are stored by their own Guid.
        /// </summary>
        private static readonly Guid EntranceAnimationGuid = CommonUtils.IntToGuid(1);
        private static readonly Guid ExitAnimationGuid = CommonUtils.IntToGuid(2);
        /// <summary>
        /// Only the id is kept, so a shape that has been removed from the trigger resolves to null
        /// on the next read and each member handles that case.
        /// </summary>
        private readonly Guid shapeGuid;
        private readonly ITriggerUnit<Guid> triggerUnit;

        public override string DisplayText => this.GetDisplayText(this.triggerUnit.GetCurrent(this.Trigger));

        /// <summary>
        /// Assignment is inferred from the label: any stored Guid that GetDisplayText cannot
        /// resolve, such as Guid.Empty or an id of a removed motion path, counts as unassigned.
        /// </summary>
        public override bool IsAssigned => !this.DisplayText.Equals(Resources.Unassigned);

        protected override bool IsEditable
        {
            get
            {
                IShape shape = this.Trigger.FindShape(this.shapeGuid);
                // Editable only while the shape still exists and has at least one animation or
                // motion path to pick.
                return shape != null && (shape.Animations.Any() || shape.MotionPaths.Any());
            }
        }

        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public AnimationBlock(ITrigger trigger, Guid shapeGuid, ITriggerUnit<Guid> triggerUnit)
            : base(trigger)
        {
            this.shapeGuid = shapeGuid;
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            IShape shape = this.Trigger.FindShape(this.shapeGuid);
            if (shape != null)
            {
                // One option is made per animation kind, so a shape with several entrance animations
                // yields a single entrance entry.
                IEnumerable<TriggerOption> animations = shape.Animations
                    .Select(animation => animation.AnimationType == AnimationType.Entrance ? EntranceAnimationGuid : ExitAnimationGuid)
                    .Distinct()
                    .Select(triggerAnimationGuid =>
                    {
                        bool isSelected = this.IsSelected(triggerAnimationGuid);
                        return new TriggerOption(
                            text: this.GetDisplayText(triggerAnimationGuid),
                            groupName: string.Format(Resources.AnimationsOnX, shape.DisplayName),
                            isSelected: isSelected,
                            onSelect: this.CreateUnitChangeAction(this.triggerUnit, triggerAnimationGuid));
                    });
                // Motion paths are listed one by one, after the animation kinds, each writing its
                // own Guid into the unit.
                IEnumerable<TriggerOption> motionPaths = shape.MotionPaths.Select(motionPath =>
                {
                    bool isSelected = this.IsSelected(motionPath.Guid);
                    return new TriggerOption(
                        text: motionPath.DisplayName,
                        groupName: string.Format(Resources.MotionPathsOnX, shape.DisplayName),
                        isSelected: isSelected,
                        onSelect: this.CreateUnitChangeAction(this.triggerUnit, motionPath.Guid));
                });
                // For example, a shape with two entrance animations, one exit animation and one
                // motion path gives Unassigned, entrance, exit, then the motion path.
                return this.PrependUnassignedOption(this.triggerUnit, Guid.Empty, animations.Concat(motionPaths));
            }
            // A missing shape gives no options at all, not even Unassigned.
            return Enumerable.Empty<ITriggerOption>();
        }

        private bool IsSelected(Guid triggerAnimationGuid) => this.triggerUnit.GetCurrent(this.Trigger) == triggerAnimationGuid;

        private string GetDisplayText(Guid guid)
        {
            IShape shape = this.Trigger.FindShape(this.shapeGuid);
            if (shape == null)
            {
                return Resources.Unassigned;
            }

            // A sentinel gets its label only while the shape still has an animation of that kind;
            // otherwise it falls through to the motion path lookup, which finds nothing and
            // returns Unassigned.
            if (guid.Equals(EntranceAnimationGuid))
            {
                if (shape.Animations.Any(animation => animation.AnimationType == AnimationType.Entrance))
                {
                    return Design.Properties.Resources.AnimationCompleteEntrance.ChangeCase(TextCase.Sentence);
                }
            }

            if (guid.Equals(ExitAnimationGuid))
            {
                if (shape.Animations.Any(animation => animation.AnimationType == AnimationType.Exit))
                {
                    return Design.Properties.Resources.AnimationCompleteExit.ChangeCase(TextCase.Sentence);
                }
            }

            // Any other Guid is matched against the shape's motion paths by id; no match gives
            // Unassigned.
            return shape.MotionPaths.SingleOrDefault(path => path.Guid.Equals(guid))?.DisplayName ?? Resources.Unassigned;
        }
    }
}
