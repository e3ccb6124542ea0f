/*
 * Provides the two bases behind the displayed blocks. Block supplies neutral defaults (no back or
 * border colour, a solid border, an empty tooltip and the default cursor) and leaves text and text
 * colours to subclasses. BlockDecorator forwards each member to a wrapped block. Because all
 * decorator members are virtual, a decorator such as the warning ones overrides only the look it
 * changes and passes the rest through, and decorators can wrap other decorators.
 */
using System.Drawing;
using System.Windows.Forms;
using Undo = Zaldaren.Undo;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class Block : Undo.UndoableObject, IBlock
    {
        public abstract string DisplayText { get; }

        public virtual Cursor Cursor => Cursors.Default;

        public abstract Color Color { get; }

        public abstract Color ColorSelected { get; }

        public virtual Color BackColor => Color.Empty;

        public virtual Color BackSelectedColor => Color.Empty;

        public virtual Color BorderColor => Color.Empty;

        public virtual Color BorderSelectedColor => Color.Empty;

        public virtual bool BorderIsDashed => false;

        public virtual string Tooltip => string.Empty;
    }

    internal abstract class BlockDecorator : IBlock
    {
        private readonly IBlock decorated;

        protected BlockDecorator(IBlock decorated)
        {
            this.decorated = decorated;
        }

        public virtual string DisplayText => decorated.DisplayText;

        public virtual Cursor Cursor => decorated.Cursor;

        public virtual Color Color => decorated.Color;

        public virtual Color ColorSelected => decorated.ColorSelected;

        public virtual Color BackColor => decorated.BackColor;

        public virtual Color BackSelectedColor => decorated.BackSelectedColor;

        public virtual Color BorderColor => decorated.BorderColor;

        public virtual Color BorderSelectedColor => decorated.BorderSelectedColor;

        public virtual bool BorderIsDashed => decorated.BorderIsDashed;

        public virtual string Tooltip => decorated.Tooltip;
    }
}
