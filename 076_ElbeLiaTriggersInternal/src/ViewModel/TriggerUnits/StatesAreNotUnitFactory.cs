/*
 * Wraps the StatesAreNot wizard setting as a TriggerWizardAreNot unit, marked as an event unit.
 * The getter reads the value from the trigger and the setter writes it back.
 */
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

#nullable enable


namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class StatesAreNotUnitFactory(
    TriggerUnit<TriggerWizardAreNot>.Factory factory
) : TriggerUnitFactory<TriggerWizardAreNot>(factory)
{
    protected override bool IsEventUnit => true;

    protected override TriggerWizardAreNot Getter(ITrigger trigger) => trigger.StatesAreNot;

    /// <summary>
    /// The enum value is copied onto the trigger, and no related field is adjusted.
    /// </summary>
    protected override void Setter(TriggerWizardAreNot value, ITrigger trigger) => trigger.StatesAreNot = value;
}
