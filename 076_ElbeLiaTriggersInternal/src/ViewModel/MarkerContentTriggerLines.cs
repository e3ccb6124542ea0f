/*
 * Builds display lines for triggers fired by marker content events, whose source line shows the
 * shape that is the trigger's single source object, edited through a Guid unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.Lines;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using ITrigger = Zaldaren.Design.Triggers.ITrigger;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Transforms <see cref="ITrigger"/> instances conditioned on marker content event types to lines for display.
    /// </summary>
    internal sealed class MarkerContentTriggerLines : TriggerLines
    {
        public MarkerContentTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
        {
        }

        /// <summary>
        /// Single throws unless the trigger's description lists exactly one source object, so these
        /// triggers must have one.
        /// </summary>
        protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text) =>
            new[]
            {
                new SourceShapeBlock(
                    trigger,
                    trigger.GetDescription().SourceObjects.Single(),
                    ResolveUnit<SourceObjectGuidUnitFactory, Guid>()),
            };
    }
}
