using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Drawing.Text;

public partial class GdiFont
{
    /// <summary>
    /// Whether GDI can create the font: its handle can be made.
    /// </summary>
    public bool CanCreate()
    {
        try
        {
            return Handle != IntPtr.Zero;
        }
        catch (ArgumentException)
        {
            return false;
        }
        catch (ExternalException)
        {
            return false;
        }
    }

    /// <summary>
    /// The size GDI draws text in with this font and the DrawText flags (DT_ values, which the
    /// TextFormatFlags share).
    /// </summary>
    public SizeF MeasureString(string text, DrawTextFlags flags) =>
        TextRenderer.MeasureText(text, font, System.Drawing.Size.Empty, (TextFormatFlags)(int)flags);
}
