/*
 * Builds trigger lines for a click trigger whose source is a single object, shown as a mouse-event
 * block that also gets the navigation-button flag and the line text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class ClickTriggerLines : TriggerLines
{
    private readonly bool canSourceBeNavigationButtons;

    public ClickTriggerLines(ITrigger trigger, bool useGroup, bool canSourceBeNavigationButtons, ITriggerParser triggerParser, IResolver resolver)
        : base(trigger, useGroup, triggerParser, resolver)
    {
        this.canSourceBeNavigationButtons = canSourceBeNavigationButtons;
    }

    protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text)
    {
        // Single() throws unless the trigger description holds exactly one source object.
        return new IBlock[]
        {
            new SourceMouseEventBlock(trigger, trigger.GetDescription().SourceObjects.Single(), ResolveUnit<ElbeLia.Triggers.Internal.ViewModel.TriggerUnits.SourceObjectGuidUnitFactory, Guid>(), canSourceBeNavigationButtons, text)
        };
    }
}
