using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace Zaldaren.ClosedCaptionsEditor.UndoRedo;

/// <summary>
/// The timeline's undo and redo stacks. A push clears the redo stack; changes made while a
/// modification is being undone or redone are not recorded; inside a <see cref="SingleUndoRedoOperation"/>
/// pushes are gathered into one modification.
/// </summary>
public sealed class TimelineUndoRedo
{
    private readonly Stack<TimelineModification> undoStack = new();
    private readonly Stack<TimelineModification> redoStack = new();
    private readonly Subject<TimelineModification> whenUndoRedoExecuted = new();
    private bool executing;

    /// <summary>
    /// Fires after each undo or redo with the modification that ran.
    /// </summary>
    public IObservable<TimelineModification> WhenUndoRedoExecuted => whenUndoRedoExecuted;

    public bool CanUndo => undoStack.Count > 0;

    public bool CanRedo => redoStack.Count > 0;

    internal TimelineModification? LastModification => undoStack.Count > 0 ? undoStack.Peek() : null;

    public void Push(TimelineModification modification)
    {
        if (executing)
        {
            return;
        }

        if (SingleUndoRedoOperation.Current is { } operation)
        {
            operation.Add(this, modification);
            return;
        }

        PushDirectly(modification);
    }

    internal void PushDirectly(TimelineModification modification)
    {
        undoStack.Push(modification);
        redoStack.Clear();
    }

    public void Undo()
    {
        if (!CanUndo)
        {
            return;
        }

        var modification = undoStack.Pop();
        Execute(modification.Undo);
        redoStack.Push(modification);
        whenUndoRedoExecuted.OnNext(modification);
    }

    public void Redo()
    {
        if (!CanRedo)
        {
            return;
        }

        var modification = redoStack.Pop();
        Execute(modification.Redo);
        undoStack.Push(modification);
        whenUndoRedoExecuted.OnNext(modification);
    }

    private void Execute(Action action)
    {
        executing = true;
        try
        {
            action();
        }
        finally
        {
            executing = false;
        }
    }
}
