using System.Drawing;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// One paragraph of a text control: its character range, bounds, plain text and formatted text.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct PARAGRAPH
{
    public int Start;
    public int End;
    public Rectangle Bounds;
    public string pszText;
    public string pszFormattedText;
}
