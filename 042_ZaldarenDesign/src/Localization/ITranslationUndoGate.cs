/*
 * Says whether translation holds the undo or redo of an undo manager, and signals changes in
 * whether it runs.
 */
using Zaldaren.Undo;
using System;

namespace Zaldaren.Design.Localization
{
    public interface ITranslationUndoGate
    {
        IObservable<bool> IsRunningChanged { get; }
        bool HoldsUndo(IUndoManager undoManager);
        bool HoldsRedo(IUndoManager undoManager);
    }
}
