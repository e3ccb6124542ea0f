/*
 * Resolves the chosen emphasis animation through the shape named by EmphasizeShapeGuid. Only the
 * animation's Guid is stored back on the trigger.
 */
using Zaldaren.Design.Triggers;
using System;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class EmphasisAnimationUnitFactory(TriggerUnit<IEmphasisAnimation>.Factory factory) : TriggerUnitFactory<IEmphasisAnimation>(factory)
{
    protected override bool IsEventUnit => false;

    protected override IEmphasisAnimation Getter(ITrigger trigger)
    {
        var shape = trigger.FindShape(trigger.EmphasizeShapeGuid);
        // When the shape cannot be found, no animation can be resolved, so the unit reads null.
        if (shape is null)
        {
            return null;
        }

        // Returns null when no animation has the stored Guid, and throws if more than one does.
        return shape.EmphasisAnimations.SingleOrDefault(emphasisAnimation => emphasisAnimation.Guid.Equals(trigger.EmphasisAnimationGuid));
    }

    protected override void Setter(IEmphasisAnimation value, ITrigger trigger)
    {
        // A null animation is stored as Guid.Empty.
        trigger.EmphasisAnimationGuid = value != null ? value.Guid : Guid.Empty;
    }
}
