using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Media;
using Zaldaren.Model;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

/// <summary>
/// Source media block whose text comes from the source object component.
/// </summary>
internal sealed class SourceMediaBlock : MediaBlockBase {
    private readonly ITriggerObject sourceObjectComponent;

    public override string DisplayText {
        get {
            if (!IsAssigned) {
                return Design.Properties.Resources.Unassigned;
            }

            return sourceObjectComponent.BlockText;
        }
    }

    public override bool IsAssigned { get; }
    protected override IEnumerable<IShape> PotentialShapes => Trigger.EventSourceShapes;

    public SourceMediaBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<IMedia> triggerUnit)
        : base(trigger, triggerUnit) {
        this.sourceObjectComponent = sourceObjectComponent;
        // Evaluated once at construction, so it does not follow later changes to the source.
        IsAssigned = Trigger.IsSourceObjectValid();
    }
}
