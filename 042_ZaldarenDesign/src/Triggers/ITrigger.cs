using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Undo;
using Zaldaren.Enums;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// Host object that owns triggers and provides their project, shapes, assets and undo context.
/// </summary>
public interface ITrigger
{
    string Name { get; }

    string DisplayName { get; }
    string TypeName { get; }

    /// <summary>
    /// Signals that the trigger set changed; invalidate requests a redraw.
    /// </summary>
    void Change(bool invalidate);
    /// <summary>
    /// Records an undo history entry with the given text.
    /// </summary>
    void AddHistory(string text);

    IUndoManager UndoManager { get; }
    IProject Project { get; }
    IShapeCollection Shapes { get; }
    IAssets Assets { get; }
    ITriggerCollection Triggers { get; }

    Guid Guid { get; }
    
    /// <summary>
    /// Gets the custom events of the trigger.
    /// </summary>
    List<TriggerEvent> GetCustomEvents();

    /// <summary>
    /// True when this owner can raise the event with the given id.
    /// </summary>
    bool SupportsEvent(string eventId);

    /// <summary>
    /// Retrieves a list of available shapes.
    /// </summary>
    /// <returns>A list of <see cref="IShape"/> objects representing the available shapes.</returns>
    List<IShape> GetAvailableShapes();

    /// <summary>
    /// Opens the trigger editor; returns whether changes were accepted.
    /// </summary>
    bool Edit();

    /// <summary>
    /// Actions offered for triggers on this owner.
    /// </summary>
    List<TriggerAction> SupportedActions();

    /// <summary>
    /// Event preselected for new triggers when UseDefaultTriggerEvent is true.
    /// </summary>
    string DefaultTriggerEvent { get; }

    bool UseDefaultTriggerEvent { get; }

    bool Pause { get; }

    bool ImmediateAction { get; }

    /// <summary>
    /// Highlights the shape.
    /// </summary>
    /// <param name="shape"></param>
    void HighlightShape(IShape shape);

    /// <summary>
    /// Highlights the shapes.
    /// </summary>
    /// <param name="shapes"></param>
    void HighlightShapes(IEnumerable<IShape> shapes);

    /// <summary>
    /// True when triggers on this owner can write to variables.
    /// </summary>
    bool AssignsValueToVariable { get; }

    /// <summary>
    /// Builds a key for oTarget relative to this owner in the given context.
    /// </summary>
    string GetRelativeKey(ICollectionItem oTarget, object context);

    /// <summary>
    /// Builds a context-independent key for this owner.
    /// </summary>
    string GetAbsoluteKey(object context);

    ISlide RootSlide { get; }

    /// <summary>
    /// Returns a list of GUIDs of special variables referenced by the trigger.
    /// </summary>
    /// <returns>List of GUIDs of special variables.</returns>
    List<Guid> SpecialVariableGuids();
}
