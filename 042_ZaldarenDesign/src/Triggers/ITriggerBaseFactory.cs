/*
 * Declares factory overloads that build a trigger from a name and TriggerType, optionally with a
 * fixed guid and a TriggerGroup, or from nothing at all, plus one that builds hyperlink triggers.
 */
using Zaldaren.Enums;
using System;

namespace Zaldaren.Design.Triggers;

public interface ITriggerBaseFactory
{
    ITriggerBase Create(string name, TriggerType triggerType, Action<ITriggerData> initializeTriggerData = null);
    ITriggerBase Create(string name, TriggerType triggerType, Guid guid, Action<ITriggerData> initializeTriggerData = null);
    ITriggerBase Create(string name, TriggerType triggerType, Guid guid, TriggerGroup triggerGroupParam, Action<ITriggerData> initializeTriggerData = null);
    ITriggerBase Create(Action<ITriggerData> initializeTriggerData = null);
    IHyperLinkTrigger CreateHyperLinkTrigger();
}
