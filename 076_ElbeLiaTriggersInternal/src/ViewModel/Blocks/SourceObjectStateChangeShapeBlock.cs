/*
 * Multi-shape source block for state-change triggers. It labels itself with the source object's
 * block text and switches to the missing-state colours when the trigger names a state that the
 * source shape lacks. The missing-state check and its tooltip are fixed at construction. Remove
 * takes this object's Guid out of the shape selection.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System;
using System.Collections.Generic;
using Color = System.Drawing.Color;
using Properties = Zaldaren.Design.Properties.Resources;

internal sealed class SourceObjectStateChangeShapeBlock : SourceMultipleShapeBlock, IWizardMultipleOptionBlock
{
    private readonly ITriggerObject sourceObjectComponent;

    public override string DisplayText => sourceObjectComponent.BlockText;
    public override string Tooltip { get; }
    public override Color Color => IsStateMissing ? TriggersListStyles.StateMissingForegroundColor : TriggersListStyles.ItemFontColor;
    public override Color BackColor => IsStateMissing ? TriggersListStyles.StateMissingBackGroundColor : base.BackColor ;
    public override Color BorderColor => IsStateMissing ? TriggersListStyles.StateMissingForegroundColor : base.BorderColor;
    private bool IsStateMissing { get; }
    public bool CanRemove => true;

    public SourceObjectStateChangeShapeBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<IEnumerable<Guid>> triggerUnit)
        : base(trigger, triggerUnit)
    {
        this.sourceObjectComponent = sourceObjectComponent;
        var isAssigned = !string.IsNullOrEmpty(trigger.StateName);
        // A state counts as missing only when a state name is set and the shape doesn't have it.
        // An empty or null name is never flagged.
        IsStateMissing = isAssigned && !TriggerObjectHelper.ShapeHasState(sourceObjectComponent.Shape, trigger.StateName);
        if (IsStateMissing)
        {
            // Tooltip is set only here, so it stays null whenever no state is missing.
            Tooltip = string.Format(Properties.MissingStateToolTipSingle, sourceObjectComponent.Shape.DisplayName, isAssigned ? trigger.StateName : Properties.Unassigned);
        }
    }
        
    public void Remove() => RemoveShapeGuid(sourceObjectComponent.Guid);
}
