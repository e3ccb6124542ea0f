/*
 * Three read-only colors named for values, variables and events, which IMetroColorTable inherits.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    public interface ISyntaxColors
    {
        Color SyntaxValueColor { get; }
        Color SyntaxVariableColor { get; }
        Color SyntaxEventColor { get; }
    }
}
