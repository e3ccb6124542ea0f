using System;

namespace Zaldaren.Text
{
    /// <summary>
    /// Base class for objects that have content that can change.
    /// </summary>
    public abstract class DocumentBase : IDocument
    {
        /// <summary>
        /// Occurs when the content or format of the document changes.
        /// </summary>
        public event EventHandler<DocumentChangedEventArgs> Changed;

        /// <summary>
        /// Base content accessor.
        /// </summary>
        public abstract IContent Content { get; }

        /// <summary>
        /// Accessor to the document theme style
        /// </summary>
        public abstract IDynamicBlockStyle ThemeStyle { get; }

        /// <summary>
        /// Raises the <see cref="Changed" /> event with the specified arguments.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected void FireChanged(DocumentChangedEventArgs args)
        {
            Changed?.Invoke(this, args);
        }

        /// <summary>
        /// The section of content which has changed.
        /// </summary>
        /// <param name="startIndex">Start index of the change.</param>
        /// <param name="newLength">New length of content at this character index.</param>
        /// <param name="oldLength">Old length of the content at this character index.</param>
        protected void FireChanged(int startIndex, int newLength, int oldLength)
        {
            // Callers pass new before old, but the event arguments take old before new. This order
            // swap is deliberate.
            FireChanged(new DocumentChangedEventArgs(startIndex, oldLength, newLength));
        }

        /// <summary>
        /// A section of content has had its format changed or text replaced with newLength = oldLength.
        /// </summary>
        /// <param name="startIndex">Character where the modifications started.</param>
        /// <param name="length">Length of the modifications.</param>
        protected void FireChanged(int startIndex, int length)
        {
            FireChanged(startIndex, length, length);
        }

        /// <summary>
        /// <seealso cref="FireChanged(int, int)" />
        /// </summary>
        protected void FireChanged(Range range)
        {
            FireChanged(range.Begin, range.Length);
        }

        /// <summary>
        /// Completely change the whole content.
        /// </summary>
        protected void FireChanged()
        {
            FireChanged(0, Content.Length);
        }
    }

    /// <summary>
    /// Event args for the DocumentChanged event.
    /// </summary>
    public class DocumentChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The start index of the change.
        /// </summary>
        public int StartIndex { get; }

        /// <summary>
        /// The old length of the changed content.
        /// </summary>
        public int OldLength { get; }

        /// <summary>
        /// The new length of the changed content.
        /// </summary>
        public int NewLength { get; }

        /// <summary>
        /// Lengths run from StartIndex. An insert of 3 at 5 gives start 5, old 0, new 3.
        /// </summary>
        public DocumentChangedEventArgs(int startIndex, int oldLength, int newLength)
        {
            StartIndex = startIndex;
            OldLength = oldLength;
            NewLength = newLength;
        }
    }
}
