/*
 * Trigger lines for variable-change triggers. The source part of the line is a single
 * SourceVariableBlock fed by a unit resolved through VariableChangedUnitFactory.
 */
using System.Collections.Generic;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class VariableChangedTriggerLines : TriggerLines
{
    /// <summary>
    /// A new key is built on each read, so grouping depends on the key's value equality, not on
    /// object identity.
    /// </summary>
    public override ITriggerGroupKey TriggerGroupKey => new VariableChangedTriggerGroupKey(Trigger);

    public VariableChangedTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
    {
    }

    protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text)
    {
        yield return new SourceVariableBlock(trigger, ResolveUnit<VariableChangedUnitFactory, IVariableWrapper>());
    }
}
