/*
 * Base renderer for drawing shapes that can carry a picture fill, plus a persisted vertexSet flag.
 * For vector output with a picture and a fill, it first runs a background pass with the line style
 * cleared and then the normal pass. In that output, SetAppearance starts a bitmap fill scaled from
 * the image's pixel size to the shape's normalized bounds. On screen, FillPath either lets the
 * picture layer paint itself masked by the path, or renders the picture into an offscreen bitmap,
 * mirrors it for negative bounds and fills the path with it as a texture. The flag is copied and
 * written and read through both XML and SerializationInfo.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple;

[Serializable]
public abstract class DrawingShapeRenderer : ShapeRenderer, IDrawingShapeRenderer
{
    /// <summary>
    /// While false, OffsetDrawingShapeRenderer takes its offset from the placeholder's renderer
    /// instead of its own stored value.
    /// </summary>
    private bool vertexSet;

    /// <summary>
    /// The side of the square hit area around an adjustment (state) point, in stage pixels; as the
    /// shape layer's handles.
    /// </summary>
    protected const int STATEPOINTSIZE = 7;

    protected abstract override XName XName { get; }

    /// <summary>
    /// Opens the undo group of a drag's changes, or opens the given one again while it is still the latest step.
    /// </summary>
    protected IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, string actionName, Action undoAction = null)
    {
        // Yields null when there is no UndoManager, so callers must accept a null group and pass
        // it back in later.
        return UndoManager?.BeginOrAppendToUndoGrouping(appendToUndoGroup, actionName, undoAction);
    }

    [XmlIgnore]
    public IPictureShape Picture
    {
        // The picture of the current editing context comes first, then the shape itself if it is a
        // picture; null means the plain base drawing applies everywhere below.
        get { return Shape.EditingContextShape<IPictureShape>() ?? Shape as IPictureShape; }
    }
    /// <summary>
    /// Hook for the rectangle FillPath renders the picture into; the default keeps the paint bounds
    /// unchanged.
    /// </summary>
    protected virtual RectangleF GetBounds(RectangleF bounds)
    {
        return bounds;
    }

    protected override void SetAppearance(VectorDataArgs e)
    {
        base.SetAppearance(e);

        // The bitmap fill is only started when the args are not in background-only mode.
        if (!e.BackgroundOnly)
        {
            var picture = Picture;
            if (picture != null)
            {
                var imageSize = Size.Empty;
                // normalize
                var target = e.Bounds.NormalizeRectangle();

                // make the line within the border of the reveal
                var lwOffset = 0.0f;
                // With an outset pen wider than 1, the target shrinks by half the line width on
                // every side, e.g. a 6-pixel line turns a 100×50 target into 94×44, so the image
                // stays inside the border.
                if (picture.Appearance.LineType != LineType.None && picture.PenAlignment == PenAlignment.Outset)
                {
                    lwOffset = picture.Appearance.LineStyle.LineWidth;
                    if (lwOffset > 1f)
                    {
                        lwOffset /= 2.0f;
                        target.Inflate(-lwOffset, -lwOffset);
                    }
                }

                // GetImageData sets imageSize by ref to the image's pixel size, and the scales map
                // it onto the target, e.g. a 200-pixel-wide image in a 100-pixel target gives
                // scaleX 0.5.
                var bwImageData = picture.GetImageData(e, ref imageSize, target.Size);

                var scaleX = target.Width / imageSize.Width;
                var scaleY = target.Height / imageSize.Height;

                var vectorData = e.VectorData;
                if (bwImageData != null)
                {
                    // Position and size are truncated to integers, as is the opacity.
                    vectorData.StartBitmapFill(bwImageData.Id, (int)target.Left,
                        (int)target.Top, (int)target.Width, (int)target.Height,
                        0, 0, 0f, scaleX, scaleY, (int)picture.Opacity);
                }
            }
        }
    }


    protected override void DrawVectorData(VectorDataArgs e)
    {
        // The line style is cleared for the background pass and restored before the normal pass,
        // and BackgroundOnly is reset so base.DrawVectorData does not run in background mode.
        if (Picture != null && e.Appearance.FillType != FillType.None)
        {
            e.BackgroundOnly = true;
            SetAppearance(e);
            e.VectorData.ClearLineStyle();
            GetVectorData(e);
            e.VectorData.SetLineStyle();
            e.BackgroundOnly = false;
        }
        base.DrawVectorData(e);
    }

    protected override void FillPath(PaintLayerEventArgs e, GraphicsPath path, RectangleF bounds)
    {
        var picture = Picture;
        var state = e.Tag as IShapeState;
        // In a state paint whose tag is one of the picture's states, or when the picture is the
        // default shape, the state's default shape supplies the picture if it is one.
        if (state != null && e.Contains(PaintState.State) && picture != null && ( picture.HasStates && picture.States.Contains(state) || picture.IsDefaultShape))
        {
            picture = state.DefaultShape as IPictureShape ?? picture;
        }
        if (picture != null)
        {
            var appearance = picture.Appearance;
            // In the alpha pass only an unfilled picture paints a solid black mask of the path; in
            // every case it returns without drawing the image.
            if (e.Contains(PaintState.Alpha))
            {
                if (appearance.FillType == FillType.None)
                {
                    e.Graphics.FillPath(Brushes.Black, path);
                }
                return;
            }

            // When PictureLayer supports this picture and pass, the layer paints itself masked by
            // the path; saving and restoring keeps the antialiasing change local.
            if (PictureLayer.IppIsSupported(picture, e))
            {
                var gstate = e.Graphics.Save();
                try
                {
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    (picture.Layer as PictureLayer).PaintWithMask(e, path);
                }
                finally
                {
                    e.Graphics.Restore(gstate);
                }
            }
            else
            {
                // Otherwise the base fill is drawn first and the picture is painted over it
                // through the path.
                base.FillPath(e, path, bounds);
                var gstate = e.Graphics.Save();
                try
                {
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    // A clone is used because the path is translated further down and the caller's
                    // path must stay as it was.
                    using (var clippedPath = (GraphicsPath)path.Clone())
                    {

                        // The bounds parameter is replaced here, so the picture is placed by
                        // GetBounds of the paint bounds.
                        bounds = GetBounds(e.Bounds);

                        // make sure integral bounds
                        var cb = Rectangle.Round(bounds).NormalizeRectangle();
                        // Rounded bounds with no area leave only the base fill; the finally block
                        // still restores the graphics state.
                        if (cb.Width <= 0 || cb.Height <= 0)
                        {
                            return;
                        }

                        // shift to 0,0
                        var b2 = cb;
                        // b2 has the same size but sits at 0,0, the paint rectangle inside the
                        // offscreen bitmap.
                        b2.Offset(-b2.X, -b2.Y);

                        // create image to clip / draw to
                        using (var image = new Bitmap(cb.Width, cb.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                        {
                            using (var graphics = Graphics.FromImage(image))
                            {
                                // The picture paints into the bitmap through fresh args that carry
                                // over the context, paint state, tag, theme, alpha and language.
                                using (var pe = new PaintLayerEventArgs(e.ImageContext, graphics, cb, cb, 0.0f, e.PaintState,
                                                                        e.DrawHandleState, string.Empty, e.Tag,
                                                                        null, e.DrawingTheme)
                                       {
                                           Alpha = e.Alpha,
                                           Language = e.Language
                                       })
                                {
                                    (picture.Layer as PictureLayer).OnPaintImage(pe, b2, true);
                                }
                            }

                            // Negative sides on the unnormalized bounds mean a mirrored shape,
                            // e.g. width -80 and height 40 gives FlipX, and both negative gives
                            // FlipXY.
                            var rft = RotateFlipType.RotateNoneFlipNone;
                            if (bounds.Width < 0)
                            {
                                rft = RotateFlipType.RotateNoneFlipX;
                            }

                            if (bounds.Height < 0)
                            {
                                rft = rft == RotateFlipType.RotateNoneFlipX ? RotateFlipType.RotateNoneFlipXY : RotateFlipType.RotateNoneFlipY;
                            }

                            if (rft != RotateFlipType.RotateNoneFlipNone)
                            {
                                image.RotateFlip(rft);
                            }

                            // Clamp stops the texture from tiling past the image's edges.
                            using (Brush brush = new TextureBrush(image, WrapMode.Clamp))
                            {
                                var bb = e.Bounds.NormalizeRectangle();
                                // The origin moves to the normalized top-left while the path moves
                                // back by the same amount, so the path stays in place and the
                                // texture's 0,0 lines up with the bounds' corner.
                                e.Graphics.TranslateTransform(bb.Left, bb.Top);
                                using (var matrix = new Matrix())
                                {
                                    matrix.Translate(-bb.X, -bb.Y);
                                    clippedPath.Transform(matrix);
                                    // clip region
                                    e.Graphics.FillPath(brush, clippedPath);

                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Restoring also undoes the translation applied to the caller's graphics.
                    e.Graphics.Restore(gstate);
                }
            }
        }
        else
        {
            // Without a picture only the base fill is drawn.
            base.FillPath(e, path, bounds);
        }
    }

    /// <summary>
    /// Null when the shape has no placeholder.
    /// </summary>
    protected IShapeRenderer PlaceholderRenderer => Shape.Placeholder?.Renderer;

    public bool VertexSet
    {
        get { return vertexSet; }
        set { vertexSet = value; }
    }

    protected DrawingShapeRenderer()
    {

    }

    protected DrawingShapeRenderer(IShape shape) : base(shape)
    {

    }

    protected DrawingShapeRenderer(DrawingShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        vertexSet = other.vertexSet;
    }

    protected DrawingShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {

    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(new XAttribute("vertexSet", vertexSet));
        return element;
    }
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        // A missing attribute leaves the current value as it is.
        if (xelement.HasAttribute("vertexSet"))
        {
            vertexSet = (bool)xelement.Attribute("vertexSet");
        }
    }
    protected DrawingShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {

    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue("vertexSet", vertexSet);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Base entries are tried first; true means the entry was consumed.
        return base.SetObjectData(entry, c, context) ||
               Serialization.GetBoolean(entry, c, "vertexSet", ref vertexSet);
    }
}
