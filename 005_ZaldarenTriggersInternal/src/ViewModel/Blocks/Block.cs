/*
 * Base for every block in a trigger row. Subclasses supply the text and the two foreground
 * colours. Cursor, background, border, selected background and border, image and tooltip default
 * to the default cursor, Color.Empty, null and an empty string.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class Block : IBlock
    {
        public abstract string DisplayText { get; }
        public virtual Cursor Cursor { get { return Cursors.Default; } }
        public abstract Color Color { get; }
        public virtual Color BackColor { get { return Color.Empty; } }
        public virtual Color BorderColor { get { return Color.Empty; } }
        public abstract Color SelectedColor { get; }
        public virtual Color SelectedBackColor { get { return Color.Empty; } }
        public virtual Color SelectedBorderColor { get { return Color.Empty; } }
        public virtual Image Image { get { return null; } }
        public virtual string Tooltip { get { return string.Empty; } }
    }
}
