using Zaldaren.Undo;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Gradient fill definition. It takes part in history, undo and serialization, and it is
/// IDisposable, so whoever holds it must dispose it.
/// </summary>
public interface IGradient : IHistoryData, ISerializable, IXElementCreator, IAssignData, IUndoRedoObject, IDisposable
{
    #region properties
    EffectType EffectType { get; set; }

    GradientType Type { get; set; }

    GradientStyle Style { get; set; }

    float Angle { get; set; }

    PointF CenterPoint { get; set; }

    bool RotateWithShape { get; set; }

    Rectangle FillToRect { get; set; }

    /// <summary>
    /// Stops is the configured set. PrivateData carries the stops used at paint time when an
    /// overlay overrides them.
    /// </summary>
    IGradientStops Stops { get; set; }

    IAppearance Appearance { get; }

    /// <summary>
    /// This is the internal data used to paint based on drawing information passed in that must supercede the settings used
    /// to initialized the gradient. Overlay effects for example may specify a different color for the stops properties.
    /// </summary>
    IGradientPrivateData PrivateData { get; }
    #endregion

    #region methods
    void AddStop(int position, ThemeColor color);

    /// <summary>
    /// Each tuple pairs a stop position with its theme color.
    /// </summary>
    void SetStops(params (int position, ThemeColor color)[] stops);

    /// <summary>
    /// restore defaults to false, so a plain call records a normal change.
    /// </summary>
    void Change(bool restore = false);

    /// <summary>
    /// srcBounds and dstBounds are passed separately, so the fill can be computed in one rectangle
    /// and drawn into another. fillUnderlay is optional. alphaMultiplier defaults to 1.0, which
    /// leaves alpha unchanged. For example, 0.5 halves it.
    /// </summary>
    void PaintFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation, 
                    bool rotateWithShapeOverride, DrawingTheme drawingTheme,
                   Bitmap fillUnderlay = null, float alphaMultiplier = 1.0f);

    /// <summary>
    /// Writes into an element the caller already owns, unlike CreateXElement, which makes a new
    /// one.
    /// </summary>
    void WriteToElement(XElement element, XName name);
    #endregion
}
