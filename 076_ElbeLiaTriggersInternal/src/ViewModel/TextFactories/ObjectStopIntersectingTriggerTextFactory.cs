/*
 * Fills the text hooks of MultipleShapeTriggerTextFactoryBase with the stop-intersecting resources
 * for one, two or many shapes and for single and multiple events. GetTargetGuids tells the base
 * which list of objects belongs to this trigger: StopIntersectObjectGuids.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class ObjectStopIntersectingTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
{
    protected override string SingleShapeText => PanelResources.ObjectStopsIntersectingSingle;

    protected override string TwoShapeText => PanelResources.ObjectStopsIntersectingTwo;

    protected override string ManyShapeText => PanelResources.ObjectStopsIntersectingMany;

    protected override string SingleEventText => WizardResources.StopsIntersectingSingleEvent;

    protected override string MultipleEventText => WizardResources.StopsIntersectingMultipleEvent;

    protected override IList<Guid> GetTargetGuids(ITrigger trigger)
    {
        return trigger.StopIntersectObjectGuids;
    }
}
