/*
 * Wraps the sub-slide that a show or hide sub-slide action targets as an ISlide unit, marked as a
 * non-event unit. The trigger's Action decides which slot is used, ShowSubSlideGuid or
 * HideSubSlideGuid. The setter also works out ActionSubType by comparing the chosen slide with the
 * trigger's own slide.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Autofac;
using Autofac.Core;
using Autofac.Core.Lifetime;
using Autofac.Features.AttributeFilters;
using Autofac.Features.Decorators;
using Autofac.Features.GeneratedFactories;
using Autofac.Features.Indexed;
using Autofac.Features.LightweightAdapters;
using Autofac.Features.Metadata;
using Autofac.Features.OwnedInstances;
using Autofac.Features.ResolveAnything;
using Action = Zaldaren.Design.Triggers.Action;

#nullable enable


namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class ShowHideUnitFactory(
    TriggerUnit<ISlide>.Factory factory
) : TriggerUnitFactory<ISlide>(factory)
{
    protected override bool IsEventUnit => false;

    /// <summary>
    /// Slides are looked up by Guid among the root slide's sub-slides. SingleOrDefault returns null
    /// when none match and throws if two share the Guid. A hide action with ActionSubType Me
    /// returns the trigger's own slide, and any other action gives null.
    /// </summary>
    protected override ISlide? Getter(ITrigger trigger) =>
        trigger.Action switch
        {
            Action.showSubSlide => trigger.Slide.RootSlide.SubSlides.SingleOrDefault(subSlide => subSlide.Guid.Equals(trigger.ShowSubSlideGuid)),
            Action.hideSubSlide => trigger.ActionSubType == ActionSubType.Me
                ? trigger.Slide
                : trigger.Slide.RootSlide.SubSlides.SingleOrDefault(subSlide => subSlide.Guid.Equals(trigger.HideSubSlideGuid)),
            _ => null
        };

    protected override void Setter(ISlide? value, ITrigger trigger)
    {
        var guid = value?.Guid ?? Guid.Empty;
        // Actions other than show or hide sub-slide store no Guid, but ActionSubType is still
        // recomputed below.
        switch (trigger.Action)
        {
            case Action.showSubSlide:
                trigger.ShowSubSlideGuid = guid;
                break;
            case Action.hideSubSlide:
                trigger.HideSubSlideGuid = guid;
                break;
        }

        // Me is chosen only when the picked slide is the trigger's own slide. Any other slide, or
        // null (which becomes Guid.Empty), gives Specific.
        trigger.ActionSubType = trigger.Slide.Guid.Equals(guid)
            ? ActionSubType.Me
            : ActionSubType.Specific;
    }
}
