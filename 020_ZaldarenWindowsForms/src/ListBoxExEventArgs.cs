using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Event arguments for a ListBoxEx.
    /// </summary>
    /// <remarks>Required when you subclass EventArgs.</remarks>
    public class ListBoxExEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxExEventArgs" /> class.
        /// </summary>
        /// <param name="index">The index specified in the event arguments.</param>
        public ListBoxExEventArgs(int index)
            : this(index, Rectangle.Empty, Rectangle.Empty)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxExEventArgs"/> class.
        /// </summary>
        /// <param name="index">The index specified in the event arguments.</param>
        /// <param name="itemRectangle">The item rectangle.</param>
        /// <param name="itemTextRectangle">The item text rectangle.</param>
        public ListBoxExEventArgs(int index, Rectangle itemRectangle, Rectangle itemTextRectangle)
        {
            // Index cannot be changed after construction; the one-argument overload passes empty
            // rectangles.
            ItemIndex = index;
            // Empty when created from the index alone; handlers may set it.
            ItemRectangle = itemRectangle;
            // Empty when created from the index alone; handlers may set it.
            ItemTextRectangle = itemTextRectangle;
        }

        /// <summary>Gets the index specified in the event arguments.</summary>
        /// <value>The index specified in the event arguments.</value>
        public int ItemIndex { get; private set; }

        /// <summary>Gets or sets the item rectangle.</summary>
        /// <value>The item rectangle.</value>
        public Rectangle ItemRectangle { get; set; }

        /// <summary>Gets or sets the item text rectangle.</summary>
        /// <value>The item text rectangle.</value>
        public Rectangle ItemTextRectangle { get; set; }

        /// <summary>
        /// Gets or sets the ListBoxEx value.
        /// </summary>
        /// <value>The obj.</value>
        public object Obj { get; set; }

        /// <summary>Gets or sets the item that was edited in place.</summary>
        public object Item { get; set; }

        /// <summary>Gets or sets the text the item was given in place.</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets whether the new text is rejected; the item keeps its old text.</summary>
        public bool Cancel { get; set; }
    }
}
