/*
 * Text format whose default text and hyperlink colors depend on the drawing theme passed in.
 */
using Zaldaren.Drawing.Theme;
using Zaldaren.Model.Text;

namespace Zaldaren.Design;

public interface ITextColorSchemeBaseFormat : ITextBaseFormat
{
    System.Drawing.Color GetDefaultForeColor(DrawingTheme drawingTheme);

    System.Drawing.Color GetDefaultLinkColor(DrawingTheme drawingTheme);
}
