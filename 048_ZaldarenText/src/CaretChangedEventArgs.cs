using System;

namespace Zaldaren.Text
{
    /// <summary>
    /// Event arguments for the <see cref="ICaret.CaretChanged"/> event.
    /// </summary>
    public class CaretChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the new index for the beginning of the range in the caret.
        /// </summary>
        public Caret NewBeginCaret { get; }
        
        /// <summary>
        /// Gets the new index for the end of the range in the caret.
        /// </summary>
        public Caret NewEndCaret { get; }

        /// <summary>
        /// Gets the old index for the beginning of the range in the caret.
        /// </summary>
        public Caret OldBeginCaret { get; }

        /// <summary>
        /// Gets the old index for the end of the range in the caret.
        /// </summary>
        public Caret OldEndCaret { get; }

        /// <summary>
        /// Gets a value indicating whether the caret that is changing is being set as visible.
        /// In some cases, the caret is invisible such as when there is a series of caret change which
        /// should be hidden from the user.
        /// Only the last caret change would be visible.
        /// </summary>
        public bool IsVisible { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newBeginCaret"></param>
        /// <param name="newEndCaret"></param>
        /// <param name="oldBeginCaret"></param>
        /// <param name="oldEndCaret"></param>
        /// <param name="isVisible"></param>
        public CaretChangedEventArgs(Caret newBeginCaret, Caret newEndCaret, Caret oldBeginCaret, Caret oldEndCaret, bool isVisible)
        {
            // The old positions are kept alongside the new ones so handlers can work out what
            // changed without holding earlier state.
            NewBeginCaret = newBeginCaret;
            NewEndCaret = newEndCaret;
            OldBeginCaret = oldBeginCaret;
            OldEndCaret = oldEndCaret;
            IsVisible = isVisible;
        }
    }
}
