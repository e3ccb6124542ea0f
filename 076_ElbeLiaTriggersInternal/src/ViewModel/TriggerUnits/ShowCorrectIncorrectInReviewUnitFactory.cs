/*
 * Wraps the ShowCorrectIncorrectInReview flag as a bool unit that is marked as an event unit. The
 * getter reads the flag from the trigger and the setter writes it back.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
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

#nullable enable


namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class ShowCorrectIncorrectInReviewUnitFactory(
    TriggerUnit<bool>.Factory factory
) : TriggerUnitFactory<bool>(factory)
{
    protected override bool IsEventUnit => true;

    protected override bool Getter(ITrigger trigger) => trigger.ShowCorrectIncorrectInReview;

    /// <summary>
    /// The bool is copied straight onto the trigger, and no other trigger field is touched.
    /// </summary>
    protected override void Setter(bool value, ITrigger trigger) => trigger.ShowCorrectIncorrectInReview = value;
}
