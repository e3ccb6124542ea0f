/*
 * Wraps the target slide of a jump, lightbox or print action as a pair of ActionSubType and slide
 * Guid, marked as a non-event unit. The getter reads the Guid slot for the current Action and
 * throws ArgumentException for any other action. The setter writes ActionSubType and all three
 * Guid slots in one pass, clearing the slots that do not belong to the current action.
 */
using System;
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

internal sealed class TargetSlideUnitFactory(
    TriggerUnit<Tuple<ActionSubType, Guid>>.Factory factory
) : TriggerUnitFactory<Tuple<ActionSubType, Guid>>(factory)
{
    protected override bool IsEventUnit => false;

    protected override Tuple<ActionSubType, Guid> Getter(ITrigger trigger) =>
        trigger.Action switch
        {
            Action.jumpToSlide => Tuple.Create(trigger.ActionSubType, trigger.JumpToSlideGuid),
            Action.LightboxSlide => Tuple.Create(trigger.ActionSubType, trigger.LightBoxSlideGuid),
            Action.PrintSlide => Tuple.Create(trigger.ActionSubType, trigger.PrintSlideGuid),
            _ => throw new ArgumentException()
        };

    protected override void Setter(Tuple<ActionSubType, Guid> value, ITrigger trigger)
    {
        // True only for a print action whose root slide is found in the project and whose chosen
        // Guid equals the trigger's own slide Guid.
        var issubSlideInSlide = trigger.Action == Action.PrintSlide && trigger.Project.FindSlideFromGuid(trigger.Slide.RootSlide.Guid) != null &&
                                value.Item2 == trigger.Slide?.Guid;
            
        // In that case ActionSubType becomes Me, whatever subtype was passed in.
        trigger.ActionSubType = issubSlideInSlide ? ActionSubType.Me : value.Item1;
        // Jump and lightbox keep the Guid only when the passed subtype is Specific. Otherwise
        // their slot is set to Guid.Empty.
        trigger.JumpToSlideGuid = value.Item1 == ActionSubType.Specific && trigger.Action == Action.jumpToSlide ? value.Item2 : Guid.Empty;
        trigger.LightBoxSlideGuid = value.Item1 == ActionSubType.Specific && trigger.Action == Action.LightboxSlide ? value.Item2 : Guid.Empty;
        // Print stores the Guid whatever subtype was passed, unless the own-slide case applied.
        // Example: PrintSlide with (Specific, another slide's Guid) leaves the jump and lightbox
        // Guids empty and sets PrintSlideGuid.
        trigger.PrintSlideGuid = trigger.Action != Action.PrintSlide || issubSlideInSlide ? Guid.Empty : value.Item2;
    }
}
