/*
 * Source-object block whose editability is decided once at construction. It is read-only when the
 * trigger's legacy trigger is an ITextEntryBaseTrigger.
 */
using ElbeLia.Shapes.Controls;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System;

internal class SourceShapeBlock : SourceObjectBlockBase
{
    public override bool IsEditable { get; }

    public SourceShapeBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<Guid> triggerUnit) : base(trigger, sourceObjectComponent, triggerUnit)
    {
        IsEditable = !(Trigger.LegacyTrigger is ITextEntryBaseTrigger);
    }
}
