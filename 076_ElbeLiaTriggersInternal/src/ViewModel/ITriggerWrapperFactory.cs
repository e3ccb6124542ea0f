using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Design = Zaldaren.Design;
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerWrapperFactory
{
    /// <summary>
    /// Wraps a base trigger. hyperlinkOwner and fallBackOwner are optional owners. A null
    /// supportedActions leaves the choice of actions to the factory.
    /// </summary>
    ITrigger Create(ITriggerBase trigger,
                    Func<ITrigger, ITriggerContext> triggerContextLookup,
                    Design.Triggers.ITrigger hyperlinkOwner = null,
                    Design.Triggers.ITrigger fallBackOwner = null,
                    IEnumerable<TriggerAction> supportedActions = null);
}
