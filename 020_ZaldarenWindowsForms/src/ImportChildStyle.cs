/*
 * Holds the highlight mode for each child state (none, hover, selected), optional text layout
 * settings whose nullable types let an unset value be told apart from zero, and an icon scaling
 * flag.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Interop;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Provides styling for ImportChild Controls
/// </summary>
public class ImportChildStyle
{
    public ImportChildHighlightMode NoneHighlight { get; set; }
    public ImportChildHighlightMode HoverHighlight { get; set; }
    public ImportChildHighlightMode SelectedHighlight { get; set; }
    public int? TextRectHeight { get; set; }
    public int? TextRectXOffset { get; set; }
    public StringAlignment? TextAlignment { get; set; }
    public StringAlignment? TextLineAlignment { get; set; }
    public StringFormatFlags?  TextFormatFlags { get; set; }
    public bool ScaleIcons { get; set; }
}
