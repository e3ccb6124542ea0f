using System;
using System.Drawing;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// What a layer paints with: the graphics, its bounds and rotation, the visual states asked for
/// (PaintState flags) and the state of its handles, and the text and value it shows.
/// </summary>
public class PaintLayerEventArgs : EventArgs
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

    public Layer Layer { get; }

    public IImageContext Context => Layer?.StageContext;

    public IImageContext ImageContext => Context;

    public Graphics Graphics { get; }

    public RectangleF Bounds { get; set; }

    public RectangleF ClipBounds { get; }

    public float Rotation { get; set; }

    public PaintState PaintState { get; set; }

    public DrawHandleState DrawHandleState { get; set; }

    public string Text { get; set; }

    public object Value { get; set; }

    public Image Image { get; set; }

    /// <summary>
    /// True when any of the given state bits is set.
    /// </summary>
    public bool Contains(PaintState state) => (PaintState & state) != 0;
}
