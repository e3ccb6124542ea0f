/*
 * Offers the trigger's event source shapes as the possible dial sources, storing the chosen
 * shape's GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class SourceDialBlock : SourceObjectBlockBase {

    private IEnumerable<IShape> DialShapes => Trigger.EventSourceShapes;

    public SourceDialBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<Guid> triggerUnit)
        : base(trigger, sourceObjectComponent, triggerUnit) {
        this.triggerUnit = triggerUnit;
    }

    protected override IEnumerable<ITriggerOption> GetOptions() {
        // Options are sorted by display name with a natural comparer, and then an unassigned
        // option with Guid.Empty is put first.
        return this.PrependUnassignedOption(triggerUnit, Guid.Empty, DialShapes
            .Select(CreateHighlightShapeTriggerOption).OrderBy(option => option.DisplayName, new NaturalStringComparer()));
    }
}
