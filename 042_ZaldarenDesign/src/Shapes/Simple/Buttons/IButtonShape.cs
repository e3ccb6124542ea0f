using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

/// <summary>
/// A drawn button with a style and an optional pictogram.
/// </summary>
public interface IButtonShape : IDrawingShape
{
    ButtonStyle Style { get; set; }
    /// <summary>
    /// Get or sets the color of the pictogram.
    /// </summary>
    ThemeColor PictogramColor { get; set; }

    /// <summary>
    /// Gets the default pictogram color.
    /// </summary>
    ThemeColor DefaultPictogramColor { get; }

    /// <summary>
    /// Determines the pictogram drawn on a the next buttton which can be a play/trigger type of play.
    /// </summary>
    Pictogram Pictogram { get; set; }
    PictogramAlign PictogramAlign { get; set; }

    /// <summary>
    /// Gets the current picture drawn in the pictogram.
    /// </summary>
    Image PictogramImage { get; }

    /// <summary>
    /// Gets a value indicating whether the pictogram color is defined.
    /// </summary>
    bool IsPictogramColorDefined { get; }

    /// <summary>
    /// IsPill and IsRect report the outline the button's shape gives it.
    /// </summary>
    bool IsPill { get; }

    bool IsRect { get; }

    /// <summary>
    /// Lock object exposed so callers can guard access to the pictogram image.
    /// </summary>
    object PictogramLock { get; }

    /// <summary>
    /// Marks the painted states as out of date so they are rebuilt.
    /// </summary>
    void InvalidateStates();

    void ClearPictogram();

    /// <summary>
    /// A null text means the button's own text is measured.
    /// </summary>
    IPictogramMetrics GetPictogramMetrics(string text = null);

    /// <summary>
    /// The width the button takes up naturally for the text, including the pictogram.
    /// </summary>
    int GetNaturalWidth(string text = null);
}
