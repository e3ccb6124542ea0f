/*
 * Gives a slider-moves trigger a default condition once, spanning the source slider's minimum and
 * maximum, unless the trigger already had conditions.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class SliderTriggerWizardRule : ITriggerWizardRule
	{
		private readonly ITrigger trigger;
		private bool hasFired;

		public SliderTriggerWizardRule(ITrigger trigger)
		{
			this.trigger = trigger;
			// A trigger that starts with conditions counts as already handled, so its existing
			// conditions are never added to.
			this.hasFired = trigger.ConditionsList.Any();
		}

		public void Apply()
		{
			if (hasFired)
			{
				return;
			}

			if (trigger.OnStringEvent != "OnSliderMoves")
			{
				return;
			}

			IShape? shape = trigger.FindShape(trigger.SourceObjectGuid);
			ISlider? sourceShape = shape?.LegacyShape as ISlider;

			// If the source is missing or is not a slider, hasFired stays false and a later Apply
			// tries again.
			if (sourceShape != null)
			{
				hasFired = true;
				// Uses the slider's variable with Inequality and the slider's Minimum and Maximum
				// as the two bounds.
				trigger.LegacyTrigger.Conditions.AddCondition(item =>
				{
					item._Operator = Operators.Inequality;
					item.VariableGuid = sourceShape.Variable.Guid;
					item.FloatValue1 = sourceShape.Minimum;
					item.FloatValue2 = sourceShape.Maximum;
				});
			}
		}
	}
}
