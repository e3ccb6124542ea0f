/*
 * Combo-box block for choosing which object a keypress trigger listens on. The options put the
 * current slide first, followed by each event source shape as a highlightable option. Choosing one
 * stores its Guid through the trigger unit. The display text reads the trigger's SourceObjectGuid
 * rather than the unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    using Resources = Zaldaren.Resources.Properties.Resources;

    internal sealed class KeypressSourceObjectBlock : SourceObjectBlockBase
    {
        private readonly ITriggerUnit<Guid> triggerUnit;

        public override string DisplayText
        {
            get
            {
                if (!IsAssigned)
                {
                    return Design.Properties.Resources.Unassigned;
                }
                var shape = Trigger.FindShape(Trigger.SourceObjectGuid);
                // A Guid that matches no shape, such as the slide's own Guid, shows the slide's
                // self-reference name.
                return shape?.DisplayName ?? Trigger.Slide.SelfReferenceName;
            }
        }

        protected override bool IsEditable => true;

        public KeypressSourceObjectBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, Grouping grouping, ITriggerUnit<Guid> triggerUnit, string displayText = null) : base(trigger, sourceObjectComponent, grouping, displayText)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // The slide option's group is "Slide - name", while each shape option's group is
            // ObjectsOnX filled with the slide's name.
            return new ITriggerOption[] { new TriggerOption(Trigger.Slide.DisplayName,
                                                            string.Format("{0} - {1}", Resources.Slide, Trigger.Slide.DisplayName),
                                                            IsSelected(Trigger.Slide.Guid),
                                                            CreateUnitChangeAction(triggerUnit, Trigger.Slide.Guid),
                                                            true) }
                .Concat(from shape in Trigger.EventSourceShapes
                        select (ITriggerOption)new HighlightShapeTriggerOption(shape.DisplayName,
                                                                               string.Format(Design.Properties.Resources.ObjectsOnX,
                                                                                             Trigger.Slide.DisplayName),
                                                                               IsSelected(shape.Guid),
                                                                               CreateUnitChangeAction(triggerUnit, shape.Guid),
                                                                               shape.Guid));
        }

        private bool IsSelected(Guid guid)
        {
            // Plain Guid value comparison; a Guid cannot be null, so no null check is needed.
            return triggerUnit.GetCurrent(Trigger).Equals(guid);
        }
    }
}
