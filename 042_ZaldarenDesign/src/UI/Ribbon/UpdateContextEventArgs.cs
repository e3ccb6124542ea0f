/*
 * Carries an undo group and a text editor to update handlers; the constructor sets both, and they
 * are read-only afterwards.
 */
using System;
using Zaldaren.Undo;

namespace Zaldaren.Design.UI.Ribbon;

public sealed class UpdateContextEventArgs : EventArgs
{
    public IUndoGroup UndoGroup { get; }

    public ITextEditor Editor { get; }

    public UpdateContextEventArgs(IUndoGroup undoGroup, ITextEditor editor)
    {
        UndoGroup = undoGroup;
        Editor = editor;
    }
}
