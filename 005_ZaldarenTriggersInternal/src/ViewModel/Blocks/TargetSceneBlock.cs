/*
 * Lets a trigger's target scene be picked from a combo list: previous scene, next scene, or any
 * scene in the trigger's project. The current choice is a pair of action subtype and scene Guid,
 * read through the trigger unit. Each option's action writes a new pair back through the base
 * class's CreateUnitChangeAction. IsAssigned and both IsSelected overloads read the unit again on
 * every call, so they always reflect the latest stored pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetSceneBlock : TargetObjectBlockBase
    {
        #region Fields

        /// <summary>
        /// Holds the (subtype, scene Guid) pair on the trigger; it is set once by the constructor.
        /// </summary>
        private readonly ITriggerUnit<Tuple<ActionSubType, Guid>> triggerUnit;

        #endregion

        public TargetSceneBlock(ITrigger trigger, ITriggerObject targetObjectComponent, Grouping grouping, ITriggerUnit<Tuple<ActionSubType, Guid>> triggerUnit)
            : base(trigger, targetObjectComponent, grouping)
        {
            this.triggerUnit = triggerUnit;
        }

        /// <summary>
        /// Returns true for PrevScene or NextScene whatever the Guid is. For Scene it returns true
        /// only when some project scene has the stored Guid, so a Scene pair whose Guid matches no
        /// scene counts as unassigned. Any other subtype gives false.
        /// </summary>
        public override bool IsAssigned => (triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.NextScene) ||
                                           (triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.PrevScene) ||
                                           (triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.Scene &&
                                            Trigger.Project.Scenes.Any(scene => scene.Guid.Equals(triggerUnit.GetCurrent(Trigger).Item2)));

        protected override bool IsEditable => true;

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var options = new List<ITriggerOption>();

            // The relative options come first, previous then next, each paired with Guid.Empty.
            // One option per project scene follows, in project order.
            options.Add(new TriggerOption(Design.Properties.Resources.PreviousScene, string.Empty, IsSelected(ActionSubType.PrevScene),
                                          CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.PrevScene, Guid.Empty))));
            options.Add(new TriggerOption(Design.Properties.Resources.NextScene, string.Empty, IsSelected(ActionSubType.NextScene),
                                          CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.NextScene, Guid.Empty))));

            options.AddRange(Trigger.Project.Scenes.Select(scene => new TriggerOption(scene.DisplayName, string.Empty, IsSelected(scene),
                                                                                       CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.Scene, scene.Guid)))));

            // The pair (Scene, Guid.Empty) and the built list go to PrependUnassignedOption, whose
            // result is returned.
            return PrependUnassignedOption(triggerUnit, Tuple.Create(ActionSubType.Scene, Guid.Empty), options);
        }

        /// <summary>
        /// Matches only when the stored subtype is Scene. A PrevScene pair never selects a scene
        /// option, even if its Guid equals scene.Guid.
        /// </summary>
        private bool IsSelected(IScene scene)
        {
            if (triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.Scene)
            {
                return triggerUnit.GetCurrent(Trigger).Item2.Equals(scene.Guid);
            }

            return false;
        }

        private bool IsSelected(ActionSubType actionSubType)
        {
            return triggerUnit.GetCurrent(Trigger).Item1 == actionSubType;
        }
    }
}
