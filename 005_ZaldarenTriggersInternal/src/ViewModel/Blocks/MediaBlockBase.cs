/*
 * Base for combo boxes that pick a media shape. Subclasses supply the candidate shapes. Options
 * list the videos first and then the sounds; each highlights its shape and writes that shape
 * through the trigger unit, and an unassigned option is put in front. The block counts as assigned
 * only when the current shape exists and is a sound or a video.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class MediaBlockBase : ComboBoxBlock
    {
        private readonly ITriggerUnit<IShape> triggerUnit;

        protected abstract IEnumerable<IShape> PotentialShapes { get; }

        /// <summary>
        /// A current shape that is neither a sound nor a video shows as unassigned.
        /// </summary>
        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null && (triggerUnit.GetCurrent(Trigger).IsSound || triggerUnit.GetCurrent(Trigger).IsVideo);

        protected MediaBlockBase(ITrigger trigger, ITriggerUnit<IShape> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var options = new List<ITriggerOption>();
            // A shape that is both a video and a sound appears in both groups.
            options.AddRange(
                from shape in PotentialShapes
                where shape.IsVideo
                let isSelected = IsSelected(shape)
                select (ITriggerOption) new HighlightShapeTriggerOption(shape.DisplayName, Design.Properties.Resources.VideoGroup,
                                                                       isSelected, CreateUnitChangeAction(triggerUnit, shape), shape.Guid));
            options.AddRange(
                from shape in PotentialShapes
                where shape.IsSound
                let isSelected = IsSelected(shape)
                select (ITriggerOption) new HighlightShapeTriggerOption(shape.DisplayName, Resources.Properties.Resources.Audio,
                                                                       isSelected, CreateUnitChangeAction(triggerUnit, shape), shape.Guid));

            // null is the value stored when the unassigned option is chosen.
            return this.PrependUnassignedOption(triggerUnit, null, options);
        }

        /// <summary>
        /// Matches by Guid, so a different instance of the same shape still counts as selected.
        /// </summary>
        internal bool IsSelected(IShape shape)
        {
            var current = triggerUnit.GetCurrent(Trigger);
            if (current == null)
            {
                return false;
            }
            return current.Guid.Equals(shape.Guid);
        }
    }
}
