using System;
using System.Collections.Generic;
using Zaldaren.Model;

namespace Zaldaren.Text
{
    /// <summary>
    /// Manages undo and redo stacks for a single user's editing sessions.
    /// </summary>
    public class ChangeStack<TTag> : IChangeStack<TTag>
    {
        /// <summary>
        /// The undo stack holds UndoSteps, which carry their own redo Step, while the redo stack
        /// holds only Steps that are re-applied to rebuild their undo actions.
        /// </summary>
        private readonly Stack<UndoStep> undoStack = new Stack<UndoStep>();
        private readonly Stack<Step> redoStack = new Stack<Step>();
        private UndoStep activeUndoStep;
        /// <summary>
        /// Set while an undo or redo runs; nothing in the shown code reads it.
        /// </summary>
        private bool recursiveCheck;
        private int transactionLevel;
        private int pauseLevel;
        
        /// <summary>
        /// Keyed by transaction nesting depth. Records whether the current level already has an
        /// undo step, so later changes at that level join it. Key 0 stands for no transaction and
        /// is always stored as false.
        /// </summary>
        private Dictionary<int, bool> undoAddedToTransaction = new Dictionary<int, bool>();

        /// <summary>
        /// Fires when <see cref="CanUndo"/> or <see cref="CanRedo"/> changes. Also fires whenever an action is added to the undo or redo stack.
        /// </summary>
        public event EventHandler UndoRedoChanged;

        private void NotifyUndoRedoChanged()
        {
            UndoRedoChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets a value indicating whether an action can be undone.
        /// </summary>
        public bool CanUndo
        {
            get { return undoStack.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether an action can be redone.
        /// </summary>
        public bool CanRedo
        {
            get { return redoStack.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether a undo/redo transaction is in progress.
        /// </summary>
        public bool InTransaction
        {
            get { return transactionLevel > 0; }
        }

        /// <summary>
        /// Gets the the latest undo tag.
        /// </summary>
        public TTag PeekUndoTag
        {
            get
            {
                if (!CanUndo)
                {
                    throw new InvalidOperationException();
                }
                // The tag comes from the step's Redo, which is the most recently joined change for
                // joined steps.
                return undoStack.Peek().Redo.Tag;
            }
        }

        /// <summary>
        /// Gets a description of the next undo action, or null if there is none.
        /// </summary>
        public string UndoActionName
        {
            get
            {
                if (!CanUndo)
                {
                    return null;
                }

                return undoStack.Peek().Redo.Name;
            }
        }

        /// <summary>
        /// Gets a description of the next redo action, or null if there is none.
        /// </summary>
        public string RedoActionName
        {
            get
            {
                if (!CanRedo)
                {
                    return null;
                }
                return redoStack.Peek().Name;
            }
        }

        /// <summary>
        /// A change made while another change is being applied (activeUndoStep is set) records its
        /// undo actions into that outer step instead of creating a new entry. Only a top-level
        /// change clears the redo history.
        /// </summary>
        private void Apply(Step step, bool join)
        {
            if (activeUndoStep != null)
            {
                // A redo is already operating. triggered a new redo operation
                step.Change(activeUndoStep);
            }
            else
            {
                redoStack.Clear();
                ApplyRootStep(step, join);
            }
        }

        /// <summary>
        /// Used internally to apply a change to a document where no such change is already in progress.
        /// </summary>
        /// <param name="change"></param>
        /// <param name="tag"></param>
        /// <param name="changeName"></param>
        /// <param name="join"></param>
        public void Apply(Action<IUndoSteps> change, TTag tag, string changeName, bool join)
        {
            Apply(new Step(change, tag, changeName), join);
        }

        /// <summary>
        /// Undoes the last action taken.
        /// </summary>
        public void Undo()
        {
            if (!CanUndo || Paused)
            {
                return;
            }

            try
            {
                recursiveCheck = true;
                // Popped before undoing, so if step.Undo throws, the step is lost from both
                // stacks.
                UndoStep step = undoStack.Pop();
                step.Undo();
                // Only the redo Step is kept. Redoing re-runs the change, which records fresh undo
                // actions.
                redoStack.Push(step.Redo);
            }
            finally
            {
                recursiveCheck = false;
            }

            NotifyUndoRedoChanged();
        }

        /// <summary>
        /// Redos the last action taken.
        /// </summary>
        public void Redo()
        {
            if (!CanRedo || Paused)
            {
                return;
            }

            try
            {
                recursiveCheck = true;
                // Goes through ApplyRootStep, so a redo is pushed back onto the undo stack and its
                // change is not joined to the previous entry, unless it happens inside a
                // transaction.
                ApplyRootStep(redoStack.Pop(), false);
            }
            finally
            {
                recursiveCheck = false;
            }

            NotifyUndoRedoChanged();
        }

        /// <summary>
        /// Clears all the undo/redo stacks.
        /// </summary>
        public void Clear()
        {
            if (Paused)
            {
                return;
            }

            // Pause also blocks clearing, so paused history survives a Clear.
            undoStack.Clear();
            redoStack.Clear();

            NotifyUndoRedoChanged();
        }

        /// <summary>
        /// Starts an undo/redo transaction. For the next redo operation, all the steps will be combined into one step.
        /// </summary>
        public void BeginTransaction()
        {
            // Transactions nest, and each level keeps its own flag. The first change at a level
            // starts a new undo step and later ones join it.
            transactionLevel++;

            // Add an undo step at the operation level
            undoAddedToTransaction[transactionLevel] = false;
        }

        /// <summary>
        /// Ends an undo/redo transaction.
        /// </summary>
        public void EndTransaction()
        {
            // Reset the add to transaction state to false
            undoAddedToTransaction[transactionLevel] = false;
            transactionLevel--;
        }

        /// <summary>
        /// Pauses this <see cref="IChangeStack{T}"/> from saving any actions an
        /// undo operations.
        /// </summary>
        public void Pause()
        {
            // Pause and Restart nest as a counter, so every Pause needs a matching Restart.
            pauseLevel++;
        }

        /// <summary>
        /// Restarts this <see cref="IChangeStack{T}"/> from saving actions and undo operations.
        /// </summary>
        public void Restart()
        {
            pauseLevel--;
        }

        /// <summary>
        /// Gets a value indicating whether the undo/redo stack is paused.
        /// </summary>
        private bool Paused
        {
            get
            {
                return pauseLevel > 0;
            }
        }

        private void ApplyRootStep(Step step, bool join)
        {
            try
            {
                UndoStep undoStep;

                // True only inside a transaction whose level already added a step. This makes all
                // changes in one transaction undo together.
                bool containsSameOperation = transactionLevel > 0 && undoAddedToTransaction[transactionLevel];

                if (join || containsSameOperation)
                {
                    // While paused, nothing is popped or pushed, so a join starts a fresh step
                    // that is applied but never stored.
                    if (CanUndo && !Paused)
                    {
                        undoStep = undoStack.Pop().Join(step);
                    }
                    else
                    {
                        undoStep = new UndoStep(step);
                    }
                }
                else
                {
                    undoStep = new UndoStep(step);
                }

                // Set the indicator for undo steps added
                undoAddedToTransaction[transactionLevel] = transactionLevel > 0;

                // Lets nested Apply calls made inside step.Change add their undo actions to this
                // same step.
                activeUndoStep = undoStep;

                // The change runs first and the step is pushed afterwards. If the change throws,
                // the step is not pushed, and any joined entry that was popped is lost.
                step.Change(undoStep);
                if (!Paused)
                {
                    // Always push into the undo stack
                    undoStack.Push(undoStep);
                }
            }
            finally
            {
                // Always cleared, even on exceptions, so a failed change cannot capture unrelated
                // later changes.
                activeUndoStep = null;
            }

            NotifyUndoRedoChanged();
        }

        private struct Step
        {
            private readonly Action<IUndoSteps> change;
            private readonly TTag tag;
            private readonly string name;

            public Step(Action<IUndoSteps> change, TTag tag, string name)
                : this()
            {
                this.change = change;
                this.tag = tag;
                this.name = name;
            }


            public Action<IUndoSteps> Change
            {
                get { return change; }
            }

            public TTag Tag
            {
                get { return tag; }
            }

            public string Name
            {
                get { return name; }
            }
        }
        
        /// <summary>
        /// Collects the undo actions for one or more joined changes. The actions are kept in a
        /// stack so they replay newest first.
        /// </summary>
        private sealed class UndoStep : IUndoSteps
        {
            private readonly Step redo;
            private readonly Stack<Action> undoSteps;

            private UndoStep(Step redo, Stack<Action> undoSteps)
            {
                this.redo = redo;
                this.undoSteps = undoSteps;
            }
            public UndoStep(Step redo)
                : this(redo, new Stack<Action>())
            {
            }

            public void Add(Action undoStep)
            {
                undoSteps.Push(undoStep);
            }

            public void Undo()
            {
                // A Stack enumerates from the most recently pushed item, so actions are undone in
                // the reverse order of the changes.
                foreach (var undoStep in undoSteps)
                {
                    undoStep();
                }
            }

            /// <summary>
            /// Combines the two redo delegates so redo replays both changes in order, keeps the
            /// newest tag and name, and shares the same undo stack, so the joined step undoes both
            /// changes.
            /// </summary>
            public UndoStep Join(Step newRedo)
            {
                Action<IUndoSteps> redoAction = Redo.Change;
                redoAction += newRedo.Change;

                return new UndoStep(new Step(redoAction, newRedo.Tag, newRedo.Name), undoSteps);
            }

            public Step Redo
            {
                get { return redo; }
            }
        }
    }
}
