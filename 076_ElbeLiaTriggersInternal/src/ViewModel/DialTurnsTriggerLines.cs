/*
 * Trigger lines whose source part is a single SourceDialBlock built from the trigger's one source
 * object.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using System.Collections.Generic;
using Zaldaren;
using System;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class DialTurnsTriggerLines : TriggerLines
{
    public DialTurnsTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IResolver resolver)
        : base(trigger, useGroup, triggerParser, resolver)
    {
    }

    /// <summary>
    /// Single throws unless the trigger description lists exactly one source object.
    /// </summary>
    protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text) => new[] { new SourceDialBlock(trigger, trigger.GetDescription().SourceObjects.Single(), this.ResolveUnit<SourceObjectGuidUnitFactory, Guid>()) };
}
