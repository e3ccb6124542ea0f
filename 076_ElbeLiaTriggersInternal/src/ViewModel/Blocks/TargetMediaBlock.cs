/*
 * Lets a trigger target media. It takes the media options built by MediaBlockBase and adds one
 * option per background playlist in the project, grouped under BackgroundAudio.
 */
using Zaldaren.Design;
using System.Collections.Generic;
using System.Drawing;
using Properties = ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetMediaBlock : MediaBlockBase
    {
        private readonly ITriggerObject targetObjectComponent;
        /// <summary>
        /// The text comes from the target object component, the same as in TargetObjectBlockBase.
        /// </summary>
        public override string DisplayText => IsAssigned ? targetObjectComponent.BlockText : Zaldaren.Design.Properties.Resources.Unassigned;

        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        /// <summary>
        /// Candidate shapes include the root slide's shapes as well as the trigger's own.
        /// </summary>
        protected override IEnumerable<IShape> PotentialShapes => Trigger.GetShapesIncludingRoot();

        public TargetMediaBlock(ITrigger trigger, ITriggerObject targetObjectComponent, ITriggerUnit<IMedia> triggerUnit) :
            base(trigger, triggerUnit)
        {
            this.targetObjectComponent = targetObjectComponent;
        }
        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Base options are copied into a new list so the playlists can be appended after them
            // in project order, unsorted.
            var options = new List<ITriggerOption>(base.GetOptions());
            foreach (var playlist in Trigger.Project.BackgroundPlaylists)
            {
                options.Add(
                    new TriggerOption(displayName: playlist.DisplayName,
                        editorGroup: Properties.Resources.BackgroundAudio,
                        isSelected: IsSelected(playlist),
                        selectedAction: this.CreateUnitChangeAction(TriggerUnit, playlist), true ));
            }
            return options;
        }
    }
}
