using System;
using System.Collections;

namespace Zaldaren.Model
{
    /// <summary>
    /// Provides an enumerator that returns the history undo stack with the oldest item on the top.
    /// </summary>
    public sealed class HistoryUndoEnumerator : IEnumerator
    {
        private readonly IEnumerator enumerator;

        /// <summary>
        /// Initializes a new instance of the HistoryUndoEnumerator class.
        /// </summary>
        /// <param name="undoStack">The undo stack.</param>
        public HistoryUndoEnumerator(Stack undoStack)
        {
            // A snapshot: Stack.ToArray lists items in pop order, most recently pushed first, and
            // later pushes are not seen. Items that are not IHistoryAction become null.
            var array = Array.ConvertAll(undoStack.ToArray(), item => item as IHistoryAction);
            Array.Reverse(array);
            enumerator = array.GetEnumerator();
        }

        /// <inheritdoc />
        public bool MoveNext()
        {
            return enumerator.MoveNext();
        }

        /// <inheritdoc />
        public void Reset()
        {
            enumerator.Reset();
        }

        /// <inheritdoc />
        object IEnumerator.Current => enumerator.Current;
    }
}
