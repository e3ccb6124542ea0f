/*
 * Lets a trigger choose a scene jump stored as a pair of ActionSubType and scene Guid. The options
 * are previous scene, next scene, and one specific-scene option per project scene. An unassigned
 * entry comes first, and its value is Specific with an empty Guid.
 */
using Zaldaren.Design;
using ElbeLia.Triggers.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed class TargetSceneBlock : TargetObjectBlockBase
    {
        private readonly ITriggerUnit<Tuple<Enums.ActionSubType, Guid>> triggerUnit;
        public override bool IsAssigned { get; }

        public TargetSceneBlock(ITrigger trigger, ITriggerObject targetObjectComponent, ITriggerUnit<Tuple<Enums.ActionSubType,Guid>> triggerUnit)
            : base(trigger, targetObjectComponent)
        {
            this.triggerUnit = triggerUnit;
            // Fixed at construction. Previous and Next count as assigned whatever the Guid.
            // Specific counts only if its Guid matches an existing scene. For example, Specific
            // with a deleted scene's Guid is unassigned.
            IsAssigned = triggerUnit.GetCurrent(Trigger).Item1 == Enums.ActionSubType.JumpToPrevious ||
                         triggerUnit.GetCurrent(Trigger).Item1 == Enums.ActionSubType.JumpToNext ||
                         (triggerUnit.GetCurrent(Trigger).Item1 == Enums.ActionSubType.Specific &&
                         Trigger.Project.Scenes.Any(scene => scene.Guid.Equals(triggerUnit.GetCurrent(Trigger).Item2)));
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var options = new List<ITriggerOption>();
            // Previous and Next store Guid.Empty because only the ActionSubType matters for them.
            options.Add(new TriggerOption(displayName: Resources.PreviousScene,
                editorGroup: string.Empty,
                isSelected: IsSelected(Enums.ActionSubType.JumpToPrevious),
                selectedAction: this.CreateUnitChangeAction(triggerUnit, Tuple.Create<Enums.ActionSubType, Guid>(Enums.ActionSubType.JumpToPrevious, Guid.Empty)), true));
            options.Add(new TriggerOption(displayName: Resources.NextScene, editorGroup: string.Empty,
                isSelected: IsSelected(Enums.ActionSubType.JumpToNext), selectedAction: this.CreateUnitChangeAction(triggerUnit, Tuple.Create<Enums.ActionSubType, Guid>(Enums.ActionSubType.JumpToNext, Guid.Empty)), true));
            // Scenes keep project order and are not sorted by name.
            options.AddRange(Trigger.Project.Scenes.Select(scene => new TriggerOption(displayName: scene.DisplayName, editorGroup: string.Empty, isSelected: IsSelected(scene),
                selectedAction: this.CreateUnitChangeAction(triggerUnit,Tuple.Create<Enums.ActionSubType, Guid>(Enums.ActionSubType.Specific,scene.Guid)), true)));
            // The unassigned value reuses Specific, so it differs from a real scene choice only by
            // its empty Guid.
            return this.PrependUnassignedOption(triggerUnit, Tuple.Create<Enums.ActionSubType, Guid>(Enums.ActionSubType.Specific, Guid.Empty), options);
        }

        private bool IsSelected(IScene scene) {
            // Only Specific can select a scene, so with JumpToNext no scene option is marked even
            // if the stored Guid matched one.
            if (triggerUnit.GetCurrent(Trigger).Item1 == Enums.ActionSubType.Specific) {
                return triggerUnit.GetCurrent(Trigger).Item2.Equals(scene.Guid);
            }
            return false;
        }
        private bool IsSelected(Enums.ActionSubType actionSubType) => triggerUnit.GetCurrent(Trigger).Item1 == actionSubType;
    }
}
