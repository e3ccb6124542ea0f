/*
 * Exposes the shape to emphasize, kept on the trigger as its Guid. Choosing a shape also offers
 * the shape's first emphasis animation to the animation unit.
 */
using Zaldaren.Design.Triggers;
using System;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class EmphasizeShapeUnitFactory(TriggerUnit<IShape>.Factory factory, EmphasisAnimationUnitFactory emphasisAnimationUnitFactory) : TriggerUnitFactory<IShape>(factory)
{
    protected override bool IsEventUnit => false;

    protected override IShape Getter(ITrigger trigger)
    {
        return trigger.FindShape(trigger.EmphasizeShapeGuid);
    }

    protected override void Setter(IShape value, ITrigger trigger)
    {
        trigger.EmphasizeShapeGuid = value != null ? value.Guid : Guid.Empty;
        // The animation is seeded through SetIfDefault. For a null shape, or a shape without
        // animations, the animation Guid is not touched here.
        if (value != null && value.EmphasisAnimations.Any())
        {
            emphasisAnimationUnitFactory.Ungrouped.SetIfDefault(trigger, value.EmphasisAnimations.First());
        }
    }
}
