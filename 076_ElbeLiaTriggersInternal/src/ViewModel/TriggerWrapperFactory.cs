/*
 * Builds trigger wrappers. The five services received at construction are stored and passed
 * unchanged into every TriggerWrapper that Create returns, together with that call's per-trigger
 * arguments. The factory keeps no other state, so each call yields a new wrapper that shares the
 * same service instances with every other wrapper.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class TriggerWrapperFactory : ITriggerWrapperFactory
{
        
    public TriggerDescription.Factory TriggerDescriptionFactory { get; }

    public ITriggerObjectFactory TriggerObjectFactory { get; }

    public IProjectProvider ProjectProvider { get; }
        
    public ActionTransitions ActionTransitions { get; }
        
    public SlideWrapperService SlideWrapperService { get; }

    public TriggerWrapperFactory(TriggerDescription.Factory triggerDescriptionFactory, ITriggerObjectFactory triggerObjectFactory, IProjectProvider projectProvider, ActionTransitions actionTransitions, SlideWrapperService slideWrapperService)
    {
        TriggerDescriptionFactory = triggerDescriptionFactory;
        TriggerObjectFactory = triggerObjectFactory;
        ProjectProvider = projectProvider;
        ActionTransitions = actionTransitions;
        SlideWrapperService = slideWrapperService;
    }

    /// <summary>
    /// The owner and action arguments default to null and are forwarded as given. Create checks
    /// nothing itself, so how null is handled is up to TriggerWrapper.
    /// </summary>
    public ITrigger Create(ITriggerBase trigger, Func<ITrigger, ITriggerContext> triggerContextLookup, Zaldaren.Design.Triggers.ITrigger hyperlinkOwner = null, Zaldaren.Design.Triggers.ITrigger fallBackOwner = null, IEnumerable<TriggerAction> supportedActions = null)
    {
        return new TriggerWrapper(trigger, triggerContextLookup, hyperlinkOwner, fallBackOwner, supportedActions, TriggerDescriptionFactory, TriggerObjectFactory, ProjectProvider, ActionTransitions, SlideWrapperService);
    }
}
