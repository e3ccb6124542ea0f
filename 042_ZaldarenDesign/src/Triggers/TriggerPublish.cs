using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Player;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// The publishing of triggers into the player's objects: the lookups of events, action groups and
/// actions that the publishers of slides, shapes and quizzes share, the trigger's slide and
/// project, and a trigger's actions added to an event under its conditions.
/// </summary>
public static partial class TriggerPublish
{
    /// <summary>
    /// The first event of exactly this type in the list; with create, a new one is added when the
    /// list has none.
    /// </summary>
    public static bwEvent FindEventOfType(List<bwEvent> events, Type type, bool create = false)
    {
        var found = events?.FirstOrDefault(evt => evt.GetType() == type);
        if (found == null && create && events != null)
        {
            found = (bwEvent)Activator.CreateInstance(type);
            events.Add(found);
        }

        return found;
    }

    /// <summary>
    /// The object's action group of this name; with create, an empty one is added when it has none.
    /// </summary>
    public static bwActionGroup FindActionGroup(bwObject bwObject, string name, bool create = false)
    {
        return bwObject?.FindActionGroup(name) ?? (create ? bwObject?.AddActionGroup(name) : null);
    }

    /// <summary>
    /// The action that runs the action group of this name, among the event's actions.
    /// </summary>
    public static bwActExeActionGroup FindExeAction(bwActionList actions, string actionGroupName)
    {
        return actions?.Actions?.OfType<bwActExeActionGroup>().FirstOrDefault(action => action.ActionGroupName == actionGroupName);
    }

    /// <summary>
    /// The event raised when the property of this name changes.
    /// </summary>
    public static bwEvtPropertyChange FindPropertyChangeEvent(List<bwEvent> events, string propertyName)
    {
        return events?.OfType<bwEvtPropertyChange>().FirstOrDefault(evt => evt.PropertyName == propertyName);
    }

    /// <summary>
    /// The event raised when the variable of this name changes.
    /// </summary>
    public static bwEvtVariableChange FindVarChangedEvent(List<bwEvent> events, string variableName)
    {
        return events?.OfType<bwEvtVariableChange>().FirstOrDefault(evt => evt.VarName == variableName);
    }

    /// <summary>
    /// Adds the action to the event, run only when the trigger's conditions hold.
    /// </summary>
    public static void PublishConditions(bwAction action, IPlayerService service, bwObject bwObject, IActionList bwEvent, ITriggerBase trigger, object context)
    {
        PublishConditions(action == null ? null : new List<bwAction> { action }, service, bwObject, bwEvent, trigger, context);
    }

    /// <summary>
    /// Adds the actions to the event, run only when the trigger's conditions hold.
    /// </summary>
    public static void PublishConditions(List<bwAction> actions, IPlayerService service, bwObject bwObject, IActionList bwEvent, ITriggerBase trigger, object context)
    {
        TriggerConditionsPublish.Publish(service, actions, new List<bwAction>(), bwObject, bwEvent, trigger, context);
    }

    /// <summary>
    /// The shape with this Guid, as the trigger finds it (its slide's shapes).
    /// </summary>
    public static IShape FindShape(ITriggerBase trigger, Guid guid)
    {
        return guid == Guid.Empty ? null : trigger?.FindShape(guid);
    }

    /// <summary>
    /// The player path from the trigger's owner to the target (the published object's own
    /// references are written from the owner, as the shapes write theirs).
    /// </summary>
    public static string GetRelativeKey(bwObject bwObject, ITriggerBase trigger, object context, ICollectionItem target)
    {
        return trigger.ITrigger.GetRelativeKey(target, context);
    }

    public static IProject ProjectFromTrigger(ITriggerBase trigger)
    {
        return trigger?.Project;
    }

    /// <summary>
    /// The slide that holds the trigger's owner.
    /// </summary>
    public static ISlide FindSlideFromTrigger(ITriggerBase trigger)
    {
        return trigger?.ITrigger?.RootSlide;
    }

    /// <summary>
    /// The slide of this Guid in the trigger's project.
    /// </summary>
    public static ISlide FindSlideFromGuid(ITriggerBase trigger, Guid guid)
    {
        return ProjectFromTrigger(trigger)?.GetSlide(guid);
    }
}
