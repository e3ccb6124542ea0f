using System;

namespace Zaldaren.Model;

/// <summary>
/// Something whose changes can be undone and redone, such as a text editor or the project. The
/// action names describe the next undo or redo step for display.
/// </summary>
public interface IUndoRedo
{
    void Undo();

    bool CanUndo { get; }

    string UndoActionName { get; }

    void Redo();

    bool CanRedo { get; }

    string RedoActionName { get; }

    event EventHandler UndoRedoChanged;
}
