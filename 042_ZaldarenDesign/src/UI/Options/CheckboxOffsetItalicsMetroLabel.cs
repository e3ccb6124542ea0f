/*
 * A MetroLabel drawn in 12-pixel italics of its current font family, with 25 pixels of left
 * padding.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Options
{
    internal sealed class CheckboxOffsetItalicsMetroLabel : MetroLabel
    {
        public CheckboxOffsetItalicsMetroLabel()
        {
            ((Control)this).Font = new DeviceIndependentFont(Font.Name, 12, FontStyle.Italic, GraphicsUnit.Pixel);
            Padding = new Padding(25, 0, 0, 0);
        }
    }
}
