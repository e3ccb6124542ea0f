using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Theme;
using Zaldaren.Translation;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// What a layer paints with: the graphics, its bounds and rotation, the visual states asked for
/// (PaintState flags) and the state of its handles, and the text and value it shows.
/// </summary>
public class PaintLayerEventArgs : EventArgs, IDisposable
{
    public PaintLayerEventArgs(
        Layer layer
        , Graphics graphics
        , RectangleF bounds
        , RectangleF clipBounds
        , float rotation
        , PaintState paintState
        , DrawHandleState drawHandleState
        , string text
        , object value
        , Image image)
    {
        Layer = layer;
        Graphics = graphics;
        Bounds = bounds;
        ClipBounds = clipBounds;
        Rotation = rotation;
        PaintState = paintState;
        DrawHandleState = drawHandleState;
        Text = text;
        Value = value;
        Image = image;
    }

    /// <summary>
    /// The form a shape paints with outside a layer: the image context it paints for, the text
    /// (or text source) and tag it hands on, the bits it may paint into and its drawing theme.
    /// </summary>
    public PaintLayerEventArgs(
        IImageContext imageContext
        , Graphics graphics
        , RectangleF bounds
        , RectangleF clipBounds
        , float angle
        , PaintState paintState
        , DrawHandleState drawHandleState
        , object text
        , object tag
        , BitmapPrimitive bits
        , DrawingTheme drawingTheme)
        : this(null, graphics, bounds, clipBounds, angle, paintState, drawHandleState, text as string, tag, null)
    {
        imageContextOverride = imageContext;
        Bits = bits;
        DrawingTheme = drawingTheme;
    }

    /// <summary>
    /// Only a theme, for painting an appearance into a gallery or a thumbnail.
    /// </summary>
    public PaintLayerEventArgs(DrawingTheme drawingTheme)
        : this(null, null, RectangleF.Empty, RectangleF.Empty, 0f, PaintState.Default, DrawHandleState.Never, null, null, null)
    {
        DrawingTheme = drawingTheme;
    }

    /// <summary>
    /// A copy of e that paints with another theme.
    /// </summary>
    public PaintLayerEventArgs(PaintLayerEventArgs e, DrawingTheme drawingTheme)
        : this(e.Layer, e.Graphics, e.Bounds, e.ClipBounds, e.Rotation, e.PaintState, e.DrawHandleState, e.Text, e.Value, e.Image)
    {
        imageContextOverride = e.imageContextOverride;
        DrawingTheme = drawingTheme;
        Language = e.Language;
        Bits = e.Bits;
        Alpha = e.Alpha;
        Offset = e.Offset;
        PaintTransform = e.PaintTransform;
        Transform = e.Transform;
        TransformAngle = e.TransformAngle;
        TransformRotation = e.TransformRotation;
        TransformPoint = e.TransformPoint;
    }

    private readonly IImageContext imageContextOverride;

    public Layer Layer { get; }

    public IImageContext Context => imageContextOverride ?? Layer?.StageContext;

    public IImageContext ImageContext => Context;

    public Graphics Graphics { get; set; }

    public RectangleF Bounds { get; set; }

    public RectangleF ClipBounds { get; }

    public float Rotation { get; set; }

    public float Angle { get => Rotation; set => Rotation = value; }

    public bool Rotated => Rotation % 360f != 0f;

    public PaintState PaintState { get; set; }

    public PaintState State { get => PaintState; set => PaintState = value; }

    public DrawHandleState DrawHandleState { get; set; }

    public string Text { get; set; }

    public object Value { get; set; }

    /// <summary>
    /// What the painter hands on to the shape (a MetafileState, a shape state ...): the value.
    /// </summary>
    public object Tag { get => Value; set => Value = value; }

    public Image Image { get; set; }

    /// <summary>
    /// The bits the layer paints into directly, where the painter lends them.
    /// </summary>
    public BitmapPrimitive Bits { get; set; }

    public DrawingTheme DrawingTheme { get; set; }

    private IThemeColors themeColors;

    /// <summary>
    /// The theme colours painted with; those of the drawing theme unless set.
    /// </summary>
    public IThemeColors ThemeColors
    {
        get => themeColors ?? DrawingTheme?.ThemeColors;
        set => themeColors = value;
    }

    public ILanguage Language { get; set; }

    /// <summary>
    /// The opacity the layer is painted with, 1 for opaque.
    /// </summary>
    public float Alpha { get; set; } = 1f;

    public bool ShouldOverrideAlpha => Alpha < 1f;

    /// <summary>
    /// The scale a layer draws its images at, 1 for their own size.
    /// </summary>
    public float Scale { get; set; } = 1f;

    public PointF Offset { get; set; }

    /// <summary>
    /// Stage to device transform of the paint; null where the image context's matrix applies.
    /// </summary>
    public Matrix PaintTransform { get; set; }

    public Matrix Transform { get; set; }

    public float TransformAngle { get; set; }

    public Func<float, float> TransformRotation { get; set; }

    public Func<PointF, PointF> TransformPoint { get; set; }

    public void SetPaintState(PaintState state, bool set = true)
    {
        if (set)
        {
            PaintState |= state;
        }
        else
        {
            PaintState &= ~state;
        }
    }

    /// <summary>
    /// True when any of the given state bits is set.
    /// </summary>
    public bool Contains(PaintState state) => (PaintState & state) != 0;

    /// <summary>
    /// The arguments own nothing: the graphics, bits and matrices are the painter's.
    /// </summary>
    public void Dispose()
    {
    }
}
