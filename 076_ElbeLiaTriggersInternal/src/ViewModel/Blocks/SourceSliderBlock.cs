/*
 * Source-object block for slider sources that adds no behaviour of its own.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class SourceSliderBlock : SourceObjectBlockBase
{
    public SourceSliderBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<Guid> triggerUnit) : base(trigger, sourceObjectComponent, triggerUnit)
    {
    }
}
