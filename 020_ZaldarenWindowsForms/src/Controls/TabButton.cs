/*
 * Holds a tab button's visibility, bounds and enabled flags as public mutable fields, with no
 * behaviour of its own.
 */
namespace Zaldaren.Windows.Forms.Controls
{
    using System.Drawing;
    using System.Windows.Forms;

    using Zaldaren.Drawing;
    using Zaldaren.Resources;
    using Zaldaren.Windows.Forms.Metro;

    internal sealed class TabButton
    {
        #region Fields (3)

        public bool Visible = true;
        public Rectangle Bounds = Rectangle.Empty;
        public bool Enabled = true;
        #endregion Fields
    }
}
