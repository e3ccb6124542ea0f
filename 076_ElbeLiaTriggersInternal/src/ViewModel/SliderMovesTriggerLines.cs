/*
 * Builds the lines for a slider-moves trigger, whose source part is one slider block made from the
 * trigger's single source object and its Guid unit.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using Zaldaren;
using System;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class SliderMovesTriggerLines : TriggerLines
	{
		public SliderMovesTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser,
			IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
		{
		}

		/// <summary>
		/// Single throws when the trigger description lists zero or several source objects, so this
		/// line type assumes exactly one.
		/// </summary>
		protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text)
		{
			return new IBlock[]
			{
				new SourceSliderBlock(trigger, trigger.GetDescription().SourceObjects.Single(),
					ResolveUnit<SourceObjectGuidUnitFactory, Guid>())
			};
		}
	}
}
