/*
 * Builds trigger lines for a click-outside trigger, whose source is a set of objects rather than
 * one. Both the normal source block and the wizard's multiple-source blocks bind to an
 * IEnumerable<Guid> unit resolved from ClickOutsideObjectUnitFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ClickOutsideTriggerLines : TriggerLines
{
    public ClickOutsideTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IResolver resolver)
        : base(trigger, useGroup, triggerParser, resolver)
    {

    }

    protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text)
    {
        return new IBlock[]
        {
            new SourceMultipleShapeBlock(trigger, ResolveUnit<ElbeLia.Triggers.Internal.ViewModel.TriggerUnits.ClickOutsideObjectUnitFactory, IEnumerable<Guid>>())
        };
    }

    /// <summary>
    /// Passes the base overload an unassigned block for adding a source, plus one block for each
    /// source object in the trigger description.
    /// </summary>
    protected override IEnumerable<IBlock> CreateWizardMultipleSource(ITrigger trigger)
    {
        return CreateWizardMultipleSource(
            new UnassignedWizardMultipleSourceBlock(trigger, ResolveUnit<ElbeLia.Triggers.Internal.ViewModel.TriggerUnits.ClickOutsideObjectUnitFactory, IEnumerable<Guid>>()),
            trigger.GetDescription().SourceObjects.Select(source => new WizardMultipleSourceBlock(trigger, source, ResolveUnit<ElbeLia.Triggers.Internal.ViewModel.TriggerUnits.ClickOutsideObjectUnitFactory, IEnumerable<Guid>>())));
    }
}
