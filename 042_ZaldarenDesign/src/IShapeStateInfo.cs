/*
 * Read and write view of one shape state's geometry and text, identified by Name.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design;

public interface IShapeStateInfo
{
	string Name { get; }

    IShape ShapeOnSlide { get; }
    IShape ShapeOnState { get; }

    IAppearance Appearance { get; }

    string Text { get; set; }

    string PlainText { get; set; }


    PointF Origin { get; }

    PointF OriginOffset { get; }

    bool IsDefault { get; }

    bool IsAdornment { get; }

    float Rotation { get; set; }

    string RawText { get; }

    GraphicsPath GetPath();

    void SetPath(GraphicsPath newPath);

    /// <summary>
    /// The getters take a default rectangle as an argument, while the setters take only the new
    /// value. The slide-location pair also takes an origin point.
    /// </summary>
    RectangleF GetTextBounds(RectangleF defaultBounds);

    void SetTextBounds(RectangleF newBounds);

    RectangleF GetSlideLocation(PointF origin, RectangleF defaultLocation);

    void SetSlideLocation(PointF origin, RectangleF newLocation);

    /// <summary>
    /// Getting text for a language needs a DrawingTheme. The plain-text form needs only the
    /// language and may return null.
    /// </summary>
    string GetTextForLanguage(ILanguage language, DrawingTheme drawingTheme);

    string? GetPlainTextForLanguage(ILanguage language);
}
