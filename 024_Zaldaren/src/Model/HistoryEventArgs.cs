using System;
using Zaldaren.Undo;

namespace Zaldaren.Model
{
    /// <summary>
    /// Represents the arguments used by the History service.
    /// </summary>
    internal sealed class HistoryEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the action.
        /// </summary>
        public IHistoryAction Action { get; }

        /// <summary>
        /// Gets or sets the undo context.
        /// </summary>
        public IUndoGroupContext UndoContext { get; set; }

        /// <summary>
        /// Gets or sets the redo context.
        /// </summary>
        public IUndoGroupContext RedoContext { get; set; }

        /// <summary>
        /// Gets the type of the action.
        /// </summary>
        public HistoryActionType ActionType { get; }

        /// <summary>
        /// Initializes a new instance of the HistoryEventArgs class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="actionType">The action type.</param>
        public HistoryEventArgs(IHistoryAction action, HistoryActionType actionType)
        {
            Action = action ?? throw new ArgumentNullException(nameof(action));
            ActionType = actionType;

            // The contexts are read from the action once, here. Handlers may replace them on the
            // event args without touching the action.
            UndoContext = action.UndoContext;
            RedoContext = action.RedoContext;
        }
    }
}
