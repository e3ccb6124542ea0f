/*
 * Wraps the document's undo manager so that every undo group opened here also records the trigger
 * selection. BeginUndoGrouping adds a selection snapshot to the group right after opening it. That
 * entry restores the selection whenever the group is undone or redone.
 */
using System;
using System.Reactive.Linq;
using Zaldaren.Model;
using Zaldaren.Undo;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggersUndoManager : ITriggersUndoManager
    {
        private readonly ISelection selection;
        private readonly IUndoManagerProvider undoManagerProvider;

        public TriggersUndoManager(ISelection selection, IUndoManagerProvider undoManagerProvider)
        {
            this.selection = selection;
            this.undoManagerProvider = undoManagerProvider;
        }

        public IUndoGroup BeginUndoGrouping(string actionName)
        {
            var undoGroup = undoManagerProvider.UndoManager.BeginUndoGrouping(actionName, null);
            undoGroup.Add(new SelectionHistoryData(selection));
            return undoGroup;
        }

        public IDisposable DisableUndoRegistration()
        {
            return undoManagerProvider.UndoManager.DisableUndoRegistration();
        }

        private sealed class SelectionHistoryData : IHistoryData
        {
            private readonly ISelection selection;
            private readonly ITrigger[] undoState;
            private ITrigger[] redoState;

            public SelectionHistoryData(ISelection selection)
            {
                this.selection = selection;
                // The snapshot is taken when the group begins, so it holds the selection from
                // before the grouped change.
                undoState = selection.CurrentTriggers;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            { }

            public IHistoryState Save()
            {
                return Zaldaren.History.HistoryState.FromISerializable(this);
            }

            public void Restore(IHistoryState state)
            {
                // Restore alternates. With no saved redo state it is an undo: it first keeps the
                // current selection for redo, then restores the snapshot taken at construction.
                // The next call restores that kept selection and clears it, so the call after that
                // is an undo again.
                ITrigger[] stateToRestore = undoState;

                bool IsUndoOperation()
                {
                    return redoState == null;
                }

                if (IsUndoOperation())
                {
                    redoState = selection.CurrentTriggers;
                }
                else
                {
                    stateToRestore = redoState;
                    redoState = null;
                }

                selection.Clear();
                selection.AddToSelection(stateToRestore);
            }
        }
    }
}
