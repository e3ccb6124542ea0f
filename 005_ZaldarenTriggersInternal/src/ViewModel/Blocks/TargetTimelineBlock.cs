/*
 * Lets the user pick which slide's or layer's timeline a trigger targets. The candidates are the
 * trigger's own slide and the other sub-slides of its root slide. The unit holds an ISlide, and
 * null means nothing has been chosen. IsAssigned, DisplayText and the null-safe IsSelected all
 * rely on that null state. DisplayText shows the trigger's own slide by its SelfReferenceName and
 * any other slide by its DisplayName.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetTimelineBlock : ComboBoxBlock
    {
        #region Fields

        private readonly ITriggerUnit<ISlide> triggerUnit;

        #endregion

        public TargetTimelineBlock(ITrigger trigger, ITriggerUnit<ISlide> triggerUnit)
            : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        public override string DisplayText
        {
            get
            {
                if (!IsAssigned)
                {
                    return Design.Properties.Resources.Unassigned;
                }
                // Compares by Guid, not by reference, so any slide object with the same Guid as
                // the trigger's slide gets the self-reference name.
                if (Trigger.Slide.Guid == triggerUnit.GetCurrent(Trigger).Guid)
                {
                    return triggerUnit.GetCurrent(Trigger).SelfReferenceName;
                }
                return triggerUnit.GetCurrent(Trigger).DisplayName;
            }
        }

        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;

        protected override bool IsEditable => true;

        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var options = new List<ITriggerOption>();

            // The trigger's own slide is listed first, labelled This layer or This slide depending
            // on IsLayer.
            options.Add(new TriggerOption(Trigger.Slide.IsLayer ? Design.Properties.Resources.ThisLayer : Design.Properties.Resources.ThisSlide, string.Empty,
                                          IsSelected(Trigger.Slide),
                                          CreateUnitChangeAction(triggerUnit, Trigger.Slide)));

            // Except uses default equality to drop the trigger's own slide from the root's
            // sub-slides. The remaining options use the SlideLayers text as their second text.
            options.AddRange(Trigger.Slide.RootSlide.SubSlides.Except(new[] { Trigger.Slide })
                                    .Select(subSlide => new TriggerOption(subSlide.DisplayName, Properties.Resources.SlideLayers, IsSelected(subSlide),
                                                                          CreateUnitChangeAction(triggerUnit, subSlide))));

            // null is passed as the unassigned value, matching the null test in IsAssigned.
            return PrependUnassignedOption(triggerUnit, null, options);
        }

        /// <summary>
        /// Compares Guids; a null stored slide gives false.
        /// </summary>
        private bool IsSelected(ISlide slide)
        {
            return triggerUnit.GetCurrent(Trigger)?.Guid.Equals(slide.Guid) ?? false;
        }
    }
}
