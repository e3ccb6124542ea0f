/*
 * Supplies stop-intersecting wording to the shared multiple-shape text factory: sentences for one,
 * two or many shapes, event texts for one or several, and the trigger's stop-intersect object
 * Guids as the shapes to count.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Triggers.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectStopIntersectingTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
    {
        protected override string SingleShapeText => Design.Properties.Resources.ObjectStopsIntersectingSingle;

        protected override string TwoShapeText => Design.Properties.Resources.ObjectStopsIntersectingTwo;

        protected override string ManyShapeText => Design.Properties.Resources.ObjectStopsIntersectingMany;

        protected override string SingleEventText => WizardResources.StopsIntersectingSingleEvent;

        protected override string MultipleEventText => WizardResources.StopsIntersectingMultipleEvent;

        protected override IList<Guid> GetTargetGuids(ITrigger trigger)
        {
            return trigger.StopIntersectObjectGuids;
        }
    }
}
