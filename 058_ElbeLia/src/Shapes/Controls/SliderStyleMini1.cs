/*
 * Draws a small elliptical thumb on a thinner track, with the mini appearance defaults for both
 * thumb and track. The outline is the ellipse inscribed in the bounds. The only decoration is an
 * opaque white arc over the top half, drawn by PaintThumb and as vector data when
 * IsThumbDotSupported allows; no dots are drawn.
 */
using Enums = Zaldaren.Enums;
using Zaldaren.Design;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Theme;
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Shapes.Controls
{
    class SliderStyleMini1 : SliderPainterRound
    {
        /// <summary>
        /// The thumb height fraction is 2.4 times the track's, 0.3 against 0.125.
        /// </summary>
        public override float DefaultTrackHeight => .125f;
        public override float DefaultThumbHeight => .3f;

        /// <summary>
        /// Uses only the mini thumb defaults; base.AddDefaultThumbAppearance is not called.
        /// </summary>
        public override void AddDefaultThumbAppearance(IAppearance appearance)
        {
            AddDefaultMiniThumbAppearance(appearance);
        }
        public override void AddDefaultTrackAppearance(IAppearance appearance)
        {
            AddDefaultMiniTrackAppearance(appearance);
        }

        public override GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance)
        {
            var path = new GraphicsPath();

            var normalizedBounds = ImagingHelper.NormalizeRectangle(bounds);

            if (normalizedBounds.Width > 0 && normalizedBounds.Height > 0)
            {
                // A non-tiled picture fill is outlined by the bounds rectangle; otherwise the
                // ellipse fills the same box.
                if (thumbAppearance.FillType == Enums.FillType.Picture && !thumbAppearance.PictureFill.Tile)
                {
                    path.AddRectangle(bounds);
                }
                else
                {
                    path.AddEllipse(bounds);
                }
            }

            return path;
        }

        protected override GraphicsPath CreateThumbInnerShadowPath(RectangleF bounds)
        {
            var path = new GraphicsPath();
            var normalizedBounds = ImagingHelper.NormalizeRectangle(bounds);

            if (normalizedBounds.Width > 0 && normalizedBounds.Height > 0)
            {
                // The upper half of the ellipse, from 180° at the left through the top to the
                // right, left open.
                path.AddArc(bounds, 180, 180);
            }

            return path;
        }

        public override void PaintThumb(PaintLayerEventArgs e, IAppearance thumbAppearance, Rectangle thumbBounds)
        {
            if (thumbBounds.Width == 0 || thumbBounds.Height == 0)
                return;

            var g = e.Graphics;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            PaintThumbFill(e, thumbAppearance, thumbBounds);

            // Here IsThumbDotSupported only gates the highlight arc, since this style draws no
            // dots.
            if (IsThumbDotSupported(thumbAppearance))
            {
                RectangleF innerShadowBounds = thumbBounds;
                innerShadowBounds.Offset(0, .75f);

                using (var path = CreateThumbInnerShadowPath(innerShadowBounds))
                {
                    // Opaque white, unlike the 76-alpha pen used by the larger styles.
                    using (var pen = new Pen(Color.White))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }

        /// <summary>
        /// Vector counterpart of PaintThumb: the outline, EndFill and EndPath, then the 1-pixel
        /// white highlight under the same condition.
        /// </summary>
        public override void AddThumbVectorData(bwVectorData vectorData, Rectangle thumbBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme)
        {
            if (thumbBounds.Width != 0 && thumbBounds.Height != 0)
            {
                using (var path = CreateThumbPath(thumbBounds, thumbAppearance))
                {
                    vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
                }
                vectorData.EndFill();
                vectorData.EndPath();

                if (IsThumbDotSupported(thumbAppearance))
                {
                    RectangleF innerShadowBounds = thumbBounds;
                    innerShadowBounds.Offset(0, .75f);

                    using (var path = CreateThumbInnerShadowPath(innerShadowBounds))
                    {
                        vectorData.SetLineStyle(1, Color.White, eLineCapType.square, eLineJoinType.miter, eLineScaleMode.normal);
                        vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
                    }
                }
            }
        }
    }
}
