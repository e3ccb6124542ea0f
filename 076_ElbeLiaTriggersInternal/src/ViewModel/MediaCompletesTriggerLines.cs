/*
 * Builds display lines for triggers fired when media completes; the source line is one media block
 * for the trigger's single source object, edited through a unit resolved for IMedia values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Transforms <see cref="ITrigger"/> instances conditioned on media completed event types to lines for display.
    /// </summary>
    internal sealed class MediaCompletesTriggerLines : TriggerLines
    {

        public MediaCompletesTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
        {
        }

        /// <summary>
        /// Single throws if the description lists zero or several source objects.
        /// </summary>
        protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text) =>
            new[]
            {
                new SourceMediaBlock(
                    trigger,
                    trigger.GetDescription().SourceObjects.Single(),
                    ResolveUnit<SourceMediaTriggerUnitFactoryBase, IMedia>()),
            };
    }
}
