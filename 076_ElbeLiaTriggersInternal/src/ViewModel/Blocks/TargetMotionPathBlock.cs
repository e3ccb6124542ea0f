/*
 * Lets a trigger choose a motion path on the shape given by MoveShapeGuid. Options list that
 * shape's existing paths by name, then one creation option per ShapeMotionAnimation kind, after an
 * unassigned entry. A creation option runs CreateMotionPath inside an undo group. The helper
 * builds the path on the legacy shape, and the resulting MotionPathGuid is copied from the legacy
 * trigger data onto the trigger.
 */
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using JetBrains.Annotations;
using Zaldaren.Timeline.Interfaces.Model;

using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed class TargetMotionPathBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<IMotionPath> triggerUnit;

        public override string DisplayText => triggerUnit.GetCurrent(Trigger)?.DisplayName ?? Resources.Unassigned;

        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;

        private Guid TargetShapeGuid => Trigger.MoveShapeGuid;

        /// <summary>
        /// Null when there is no trigger or no shape matches MoveShapeGuid, which is the same Guid
        /// TargetShapeGuid returns.
        /// </summary>
        private IShape TargetShape => Trigger?.FindShape(Trigger.MoveShapeGuid);


        public TargetMotionPathBlock(ITrigger trigger, ITriggerUnit<IMotionPath> triggerUnit)
            : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var options = new List<ITriggerOption>();
            // Without a target shape no existing or creation options are offered, only the
            // unassigned entry.
            if (TargetShape != null) {
                var shape = Trigger.FindShape(TargetShapeGuid);
                // The shape is looked up again; if that yields null, the null-conditional chain
                // falls back to an empty sequence.
                options.AddRange(shape?.MotionPaths
                    .Select(
                        motionPath => new TriggerOption(
                            displayName: motionPath.DisplayName,
                            editorGroup: motionPath.EditorGroup,
                            isSelected: IsSelected(motionPath),
                            this.CreateUnitChangeAction(triggerUnit, motionPath), true))
                    .OrderBy(option => option.DisplayName, new NaturalStringComparer())
                    ?? Enumerable.Empty<ITriggerOption>());
                // Creation options are added whatever paths already exist, unlike the emphasis
                // block, which skips kinds already present.
                options.AddRange(GenerateAuthoringOptions());
            }


            return this.PrependUnassignedOption(triggerUnit, null, options);
        }

        private List<ITriggerOption> GenerateAuthoringOptions()
        {
            // Default is not a real path kind, so it is never offered for creation.
            return Enum.GetValues(typeof(ShapeMotionAnimation))
                .OfType<ShapeMotionAnimation>()
                .Where(animation => animation != ShapeMotionAnimation.Default)
                .Select(animation => new TriggerOption(
                    displayName: ShapeMotionAnimationInfo.GetName(animation), 
                    editorGroup: Resources.NewMotionPath,
                    isSelected:false,
                    selectedAction: () => CreateMotionPath(animation), true))
                .Cast<ITriggerOption>()
                .ToList();

        }

        private bool IsSelected(IMotionPath motionPath)
        {
            // Without a current path nothing is selected; otherwise the match is by Guid.
            if (triggerUnit.GetCurrent(Trigger) == null)
            {
                return false;
            }
            return triggerUnit.GetCurrent(Trigger).Guid.Equals(motionPath.Guid);
        }

        private void CreateMotionPath(ShapeMotionAnimation animation)
        {
            // Every step below, including the Guid copy, runs in one undo group named "Creating
            // motion path", with a callback that calls BaseCommand.Stage.CancelAdd(true).
            using (UndoManager.BeginUndoGrouping("Creating motion path", () => BaseCommand.Stage.CancelAdd(true)))
            {
                // Shape may be null...
                var shape = TargetShape?.LegacyShape;
                // The helper runs only for a non-null legacy shape. The time-manager reset below
                // runs only when the helper returns false.
                if (shape != null && !MotionPathCreationHelper.CreateMotionPath(animation, shape, Trigger.LegacyTrigger))
                {
                    // Selects the shape's slide as time manager with reason Selected, then the
                    // timeline service's time manager with reason None, in that order.
                    shape.Slide.RootSlide.SetSelectedTimeManager(shape.Slide as ITimeManager, TimeManagerChangeReason.Selected);
                    shape.Slide.RootSlide.SetSelectedTimeManager(ProjectFile.TimelineService.TimeManager,
                        TimeManagerChangeReason.None);

                }
                // Runs whether or not a path was created, copying whatever MotionPathGuid the
                // legacy trigger data now holds onto the trigger.
                Trigger.MotionPathGuid = Trigger.LegacyTrigger.Data.MotionPathGuid;
            }
        }
    }
}
