using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// PaintState is a 64-bit flag set, so one value can carry several states. SetPaintState takes such
/// a value together with a bool. GetPaintState writes into a caller-supplied variable by ref.
/// Matrix is exposed both as a property and through GetMatrix.
/// </summary>
public interface IImageContext
{
    Matrix Matrix { get; }

    Graphics CreateGraphics();

    Point ScrollPosition { get; }

    float Scale { get; }

    SizeF StageSize { get; }

    RectangleF ViewPort { get; }

    Cursor Cursor { get; set; }

    HoverState Hover { get; }

    bool ShowSnapGuides { get; }

    IList<IGuide> VerticalGuides { get; }

    IList<IGuide> HorizontalGuides { get; }

    bool ShowSmartGuides { get; }
    bool HideBackgroundGraphics { get; }
    bool SnapToGrid { get; }
    bool SnapToObjects { get; }
    SizeF GridSpacing { get; }

    IThemeColors ThemeColorsOverride { get; }
    IThemeFonts ThemeFontsOverride { get; }
    ITextStyles TextStylesOverride { get; }

    /// <summary>
    /// state may combine several PaintState bits in one call.
    /// </summary>
    void SetPaintState(PaintState state, bool value);

    /// <summary>
    /// Replaces the value of the binary flag enum backing value representing attributes and
    /// styles that tells some or all of the Layers associated with this Image what visual state
    /// styles they are expected to be drawn in.</summary>
    /// <value><see cref="PaintState"/></value>
    /// <remarks>This enum is decorated with the <see cref="FlagsAttribute"/> so the compiler
    /// treats this enum as a series of single-bit unsigned integer flags</remarks>
    PaintState PaintState { get; set; }

    void GetPaintState(ref PaintState state);

    void Resize();

    void Invalidate();

    void Invalidate(Rectangle rc);

    void Invalidate(Region rgn);

    void Changed(LayerEventArgs e);

    void SelectionChanged(LayerSelectionEventArgs e);

    void HoverChanged(LayerEventArgs e);

    void InlineEdit(EditEventArgs e);

    /// <summary>
    /// extraInfo is untyped, so each handler must cast it for the eventName it handles.
    /// </summary>
    void NotifyEvent(string eventName
        , object extraInfo);

    Layers Layers { get; }

    void AddDragRects(IList<DragRectangle> dragRects);

    Point PointToClient(Point p);

    Matrix GetMatrix();

    RectangleF GetClipRectangle();
}
