/*
 * Adds a default condition to a slider-move trigger at most once. On the first Apply where the
 * event is OnSliderMoves and the source is a slider, it appends an is-between condition on the
 * slider's variable, running from its minimum to its maximum.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class SliderTriggerWizardRule : ITriggerWizardRule
    {
        private readonly ITrigger trigger;
        private bool hasFired;

        public SliderTriggerWizardRule(ITrigger trigger)
        {
            this.trigger = trigger;
            // A trigger that already has conditions counts as done, so conditions the user has set
            // are left alone.
            this.hasFired = trigger.ConditionsList.Any();
        }

        public void Apply()
        {
            if (this.hasFired)
            {
                return;
            }

            if (this.trigger.OnStringEvent != "OnSliderMoves")
            {
                return;
            }

            if (!(this.trigger.FindShape(this.trigger.SourceObjectGuid)?.LegacyShape is Zaldaren.Design.Shapes.ISlider slider))
            {
                return;
            }

            // Set before the condition is added so later calls add nothing; the earlier returns
            // leave it false, so a later call can still apply.
            this.hasFired = true;

            var item = new ConditionItemWrapper(new TriggerConditionItem())
            {
                Operator = Operators.IsBetweenConst,
                VariableGuid = slider.Variable.Guid,
                FloatValue1 = slider.Minimum,
                FloatValue2 = slider.Maximum
            };

            this.trigger.LegacyTrigger.Conditions.Add(item.LegacyConditionItem);
        }
    }
}
