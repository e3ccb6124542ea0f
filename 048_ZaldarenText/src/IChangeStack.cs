using System;
using Zaldaren.Model;
using Zaldaren.Undo;

namespace Zaldaren.Text {
    /// <summary>
    /// An undo stack whose entries carry a tag of type TTag. PeekUndoTag is null when nothing can
    /// be undone.
    /// </summary>
    public interface IChangeStack<TTag> : IUndoRedo, IUndoManagerActivity {
        TTag? PeekUndoTag { get; }
        // Both base interfaces declare these; one set is named here so callers need no cast.
        new void Undo();
        new bool CanUndo { get; }
        new string UndoActionName { get; }
        new void Redo();
        new bool CanRedo { get; }
        new string RedoActionName { get; }
        bool InTransaction { get; }
        /// <summary>
        /// Runs the change and records the undo steps it registers. When join is true, the change
        /// may merge with the previous entry.
        /// </summary>
        void Apply(Action<IUndoSteps> change, TTag tag, string changeName, bool join = false);
        void Clear();
        void BeginTransaction();
        void EndTransaction();
        /// <summary>
        /// Pause and Restart bracket edits that should not be recorded in the undo history.
        /// </summary>
        void Pause();
        void Restart();
    }
}
