using System;
using System.Collections.Generic;
using Zaldaren.Attributes;
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
namespace Zaldaren.Design.Triggers;

/// <summary>
/// Provides triggers to a trigger wizard
/// </summary>
public interface ITriggerProvider
{
    /// <summary>
    /// Supplies triggers and shapes to the trigger wizard for a single owner.
    /// </summary>
    ITrigger Owner { get; }
    /// <summary>
    /// Call this after changing Triggers so that the wizard and its listeners can refresh.
    /// </summary>
    void NotifyTriggerChange();

    string Name { get; }

    ITriggerCollection Triggers { get; }

    /// <summary>
    /// Only the shapes that can have triggers populated on them, will be available
    /// </summary>
    IShapeCollection Shapes { get; }

    /// <summary>
    /// Only the shapes that can have triggers populated on them, will be available
    /// </summary>
    List<IShape> GetAvailableShapes();

    bool CanHaveTriggers { get; }

    IProject Project { get; }

    /// <summary>
    /// Returns the name of the group the given trigger is listed under.
    /// </summary>
    string TriggerGroupName(ITriggerBase trigger);

    int Version { get; }

    /// <summary>
    /// Gets the zero based index in the list of triggers provider
    /// </summary>
    int Index { get; set; }

    /// <summary>
    /// Not every event id applies to every provider; the wizard checks here before it offers an
    /// event.
    /// </summary>
    bool SupportsEvent(string eventId);
    string DefaultTriggerEvent { get; }
}
