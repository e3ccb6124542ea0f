/*
 * Draws a smiley face: an ellipse, a mouth curve and two eyes. The mouth's curve is set by the
 * offset handle, which moves vertically at the horizontal centre between 0.6 and 0.8 of the
 * height. An offset of 0.7 gives a flat mouth, above 0.7 a smile, and below 0.7 a frown.
 * OnPaintAppearance fills the face, fills the eyes with translucent black, then outlines face,
 * mouth and eyes together. GetVectorData sends the same shapes to a vector recorder. In both paths
 * the eye opacity follows the alpha of a solid fill.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using System;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class SmileyFaceShapeRenderer : OffsetDrawingShapeRenderer, ISmileyFaceShapeRenderer
{
    public const string LocalName = "smileyFace";

    public SmileyFaceShapeRenderer(IShape shape)
        : base(shape) { }

    public SmileyFaceShapeRenderer(SmileyFaceShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions) { }

    public SmileyFaceShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <inheritdoc />
    protected override XName XName => (XName)LocalName;

    /// <inheritdoc />
    protected override float DefaultOffset => 0.8f;

    /// <inheritdoc />
    protected override float GetMaximumRelativeOffset(RectangleF bounds) => 0.8f;

    /// <inheritdoc />
    protected override float MinimumRelativeOffset => 0.6f;

    /// <inheritdoc />
    protected override float GetRelativeDimension(RectangleF bounds) => bounds.Height;

    /// <summary>
    /// The height is used unchanged; the offset does not flip sign with the bounds.
    /// </summary>
    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds) => relativeDimension;

    /// <inheritdoc />
    protected override PointF GetOffsetCore(RectangleF bounds) => new PointF(bounds.Left + (bounds.Width / 2), bounds.Top + GetOffsetInPixels(bounds));

    /// <inheritdoc />
    protected override void GetVectorData(VectorDataArgs e)
    {
        // A zero width or height adds no vector data at all.
        RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
        if (r.Width != 0 && r.Height != 0)
        {
            AddToVectorData(e);
        }
    }

    private void AddToVectorData(VectorDataArgs e)
    {
        bwVectorData vector = e.VectorData;
        RectangleF bounds = e.Bounds;
        // The vector output is built on a normalized rectangle rounded to whole pixels.
        var r = Rectangle.Round(ImagingHelper.NormalizeRectangle(bounds));
        float o = GetOffset(r);
        // The face ellipse is closed off as a finished fill and path before the mouth and eyes
        // start.
        vector.DrawEllipse(r.Left, r.Top, r.Width, r.Height);
        vector.EndFill();
        vector.EndPath();
        // smile and eyes are fills with no outline
        using (var path = new GraphicsPath())
        {
            // The mouth box is centred at 70% of the height with half-height h. With height 100
            // and o of 0.8, h is 10, so the box runs from 60 to 80.
            float h = r.Height * Math.Abs(o - 0.7f);
            var area = RectangleF.FromLTRB(r.Left + (r.Width * 0.25f), r.Top + (r.Height * 0.7f) - h, r.Right - (r.Width * 0.25f), r.Top + (r.Height * 0.7f) + h);
            if (area.Height > 0)
            {
                // A positive sweep from 0 degrees draws the lower half of the box, which is a
                // smile; o below 0.7 sweeps the upper half, which is a frown.
                float sweep = 180 * (o < 0.7f ? -1 : 1);
                path.AddArc(area, 0, sweep);
            }
            else
            {
                // With o exactly 0.7, h is 0 and the arc is replaced by a flat line at 70% of the
                // height.
                path.AddLine(area.Left, area.Top, area.Right, area.Top);
            }
            // Maps the mouth from the rounded, normalized rectangle back onto the original bounds.
            Warp(path, bounds, r);
            vector.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
        }
        vector.EndPath();
        // The eye diameter is 10% of the width.
        var size = r.Width * 0.1f;
        // the eyes are startsolidfilled with opacity set by fillstyle's fill type
        using (var path = new GraphicsPath())
        {
            var y = r.Height * 0.3f;
            var offset = r.Width * 0.29f;
            // With a height that is not positive, the eyes are measured up from the bottom instead
            // of down from the top.
            if (bounds.Height > 0)
            {
                path.AddEllipse(r.Left + offset, r.Top + y, size, size);
                path.AddEllipse(r.Right - (offset + size), r.Top + y, size, size);
            }
            else
            {
                path.AddEllipse(r.Left + offset, r.Bottom - (y + size), size, size);
                path.AddEllipse(r.Right - (offset + size), r.Bottom - (y + size), size, size);
            }
            IAppearance appearance = e.Appearance;
            // The base eye alpha is 50 out of 255. It is 0 with no fill or background-only output.
            // A solid fill scales it by the fill's alpha, so an alpha of 128 gives round(50 / 255
            // × 128) = 25.
            int an = 50;
            if (appearance.FillType == FillType.None || e.BackgroundOnly)
            {
                an = 0;
            }
            else if (appearance.FillType == FillType.Solid)
            {
                // the eyes follow the alpha value of the fill to apply a transparency to the eyes to make the
                // fill look more natural
                an = (int)Math.Round(an / 255f * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A);
            }
            // Converts the 0 to 255 alpha to a percent, truncating, so 50 becomes 19.
            vector.StartSolidFill(alpha: (int)((an / 255f) * 100));
            vector.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
        }
    }

    /// <inheritdoc />
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // The stored path is not disposed here, because it is handed to SetPath at the end.
        var path = new GraphicsPath();
        var b = e.Bounds;
        // Shrinks each dimension by one pixel towards zero, keeping its sign: 100 becomes 99 and
        // -100 becomes -99. Writing it back to e.Bounds makes the later Warp, transform and
        // eye-flip test use the shrunken bounds.
        b.Width += b.Width < 0 ? 1 : -1;
        b.Height += b.Height < 0 ? 1 : -1;
        e.Bounds = b;
        RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
        float o = GetOffset(r);
        path.AddEllipse(r);
        // first fill the ellipse; the outline is drawn at the end
        FillPath(e, path, r);
        // now we need to prepare the smile. Limit the area where the smile is allowed to be drawn
        path.StartFigure();
        // Same mouth box as the vector output: centred at 70% of the height, with half-height
        // height × |o − 0.7|.
        float h = r.Height * Math.Abs(o - 0.7f);
        var z = RectangleF.FromLTRB(r.Left + (r.Width * 0.25f), r.Top + (r.Height * 0.7f) - h, r.Right - (r.Width * 0.25f), r.Top + (r.Height * 0.7f) + h);
        if (z.Height > 0)
        {
            // Positive sweep gives a smile and negative sweep a frown; both stay inside the 25% to
            // 75% width band.
            float sweep = 180 * (o < 0.7f ? -1 : 1);
            path.AddArc(z, 0, sweep);
        }
        else
        {
            // A zero-height box becomes a straight mouth line.
            path.AddLine(z.Left, z.Top, z.Right, z.Top);
        }
        var size = r.Width * 0.1f;
        // The eyes are filled from this separate path, so their translucent fill does not join the
        // face path.
        using (var path2 = new GraphicsPath())
        {
            var y = r.Height * 0.3f;
            var offset = r.Width * 0.29f;
            if (e.Bounds.Height > 0)
            {
                path2.AddEllipse(r.Left + offset, r.Top + y, size, size);
                path2.StartFigure();
                path2.AddEllipse(r.Right - (offset + size), r.Top + y, size, size);
            }
            else
            {
                path2.AddEllipse(r.Left + offset, r.Bottom - (y + size), size, size);
                path2.StartFigure();
                path2.AddEllipse(r.Right - (offset + size), r.Bottom - (y + size), size, size);
            }
            // Starts from the appearance for the current paint state; metafile painting can
            // replace it through e.Tag.
            IAppearance appearance = Shape.GetAppearanceFromPaintState(e.PaintState);
            // check if we have an overridden appearance from a metafile state
            if (e.Tag is MetafileState state)
            {
                appearance = state.Appearance;
            }
            // The same alpha rule as the vector output: 0 with no fill, scaled by the alpha of a
            // solid fill, 50 otherwise.
            int an = 50;
            if (appearance.FillType == FillType.None)
            {
                an = 0;
            }
            else if (appearance.FillType == FillType.Solid)
            {
                // the eyes follow the alpha value of the fill
                an = (int)Math.Round(an / 255f * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A);
            }
            // With a zero alpha the eye fill is skipped entirely.
            if (an > 0)
            {
                using (Brush f = new SolidBrush(Color.FromArgb(an, 0, 0, 0)))
                {
                    e.Graphics.FillPath(f, path2);
                }
            }
        }
        // Adds the eye circles to the outline path as separate figures, always measured from the
        // top. This runs after the face fill, so they are outlined but not filled by it.
        path.StartFigure();
        path.AddEllipse(r.Left + (r.Width * 0.29f), r.Top + (r.Height * 0.3f), size, size);
        path.StartFigure();
        path.AddEllipse(r.Right - ((r.Width * 0.29f) + size), r.Top + (r.Height * 0.3f), size, size);
        // Warps the ellipse, mouth and eyes together from the normalized rectangle onto the
        // shrunken bounds, then outlines them.
        Warp(path, e.Bounds, r);
        OutlinePath(e, path, r);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    #region Serialization

    private SmileyFaceShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion
}
