/*
 * Base painter for dials with a round face. The face is the largest circle centred in the shape
 * bounds, painted with its appearance and then optionally overlaid with a bevel circle from the
 * bevel builder. Vector export emits only the bevel, with its appearance and outline. Subclasses
 * supply the pointer path and the default pointer appearance.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Player;

namespace ElbeLia.Shapes.Controls.Dials
{
    internal abstract class DialWithFacePainter : DialPainter
    {
        /// <summary>
        /// Square default size, in line with the circular face.
        /// </summary>
        private const int DefaultWidthAndHeight = 150;
        private readonly IDialFaceBevelBuilder bevelBuilder;

        public override Size DefaultSize =>
                new Size(DefaultWidthAndHeight, DefaultWidthAndHeight);


        protected DialWithFacePainter(
            IDialFaceBevelBuilder bevelBuilder,
            IDialPointerBoundsCalculator pointerBoundsCalculator) : base(pointerBoundsCalculator)
        {
            this.bevelBuilder = bevelBuilder;
        }

        /// <summary>
        /// Returns an empty path when the fitted bounds have no area. The callers in this code
        /// dispose the returned path with using.
        /// </summary>
        public override GraphicsPath CreateFacePath(RectangleF shapeBounds)
        {
            var path = new GraphicsPath();

            //Work out location for circle.
            shapeBounds = CalculateFaceBounds(shapeBounds);

            if (shapeBounds.Width > 0 && shapeBounds.Height > 0)
                path.AddEllipse(shapeBounds);

            return path;
        }

        /// <summary>
        /// Publishing applies the same circle fitting to the given bounds.
        /// </summary>
        public override GraphicsPath CreateFacePathForPublish(RectangleF faceBoundsForPublish)
        {
            return CreateFacePath(faceBoundsForPublish);
        }

        /// <summary>
        /// The diameter is the shorter side, clamped to at least 1. For example, (0, 0, 200, 100)
        /// gives a diameter of 100 and the face (50, 0, 100, 100). An empty rectangle at the origin
        /// gives a 1 by 1 face at (-0.5, -0.5).
        /// </summary>
        public override RectangleF CalculateFaceBounds(RectangleF shapeBounds)
        {
            shapeBounds = shapeBounds.NormalizeRectangle();

            //Assume square face for this dial.
            var diameter = Math.Min(Math.Max(1, shapeBounds.Height),
                Math.Max(1, shapeBounds.Width));

            //Make centered.
            shapeBounds = new RectangleF(
                shapeBounds.Left + (shapeBounds.Width - diameter) / 2,
                shapeBounds.Top + (shapeBounds.Height - diameter) / 2,
                diameter,
                diameter);

            return shapeBounds;
        }
        
        public override void AddDefaultFaceAppearance(IAppearance appearance)
        {
            appearance.Reset();
	    
            appearance.QuickStyle =
                    QuickStyles.Load()[DialFaceQuickStyleBuilder.DialFaceStyleBackgroundLight1];
        }

        public override void PaintFace(PaintLayerEventArgs e, IAppearance faceAppearance, Rectangle faceBounds,
            float rotation)
        {
            //Width or height is zero, then don't paint anything because nothing should be visible.
            if (faceBounds.Width == 0 || faceBounds.Height == 0)
                return;

            // The gradient line stops are prepared on the face appearance before it paints.
            DialFaceGradientLineAppearanceBuilder.SetGradientLineStops(faceAppearance);

            Rectangle bevelBounds;

            // The face is painted first so that the bevel drawn afterwards lands on top of its
            // rim.
            using (var path = CreateFacePath(faceBounds))
            {
                faceAppearance.Paint(e, e.Graphics, faceBounds, path, rotation);
            }
            
            //Draw bevel over rim.
            if (!bevelBuilder.ShouldPaintBevel(faceAppearance, DialFaceType.Background))
                return;
            
            // The bevel bounds are derived from the face bounds, and the bevel is fitted to a
            // circle in the same way and drawn with the same rotation as the face.
            bevelBounds = bevelBuilder.GetBevelBounds(faceBounds);
            
            using (var path = CreateFacePath(bevelBounds))
            using (var bevelAppearance = bevelBuilder.GetBevelAppearance(faceAppearance))
            {
                bevelAppearance.Paint(e, e.Graphics, bevelBounds, path, rotation);
            }
        }

        /// <summary>
        /// Only the bevel is exported; when the builder says no bevel should be painted, nothing is
        /// added.
        /// </summary>
        public override void AddFaceVectorDataCore(IPlayerService service, bwVectorShape vectorShape,
            bwVectorData vectorData,
            float rotation, Rectangle faceBounds, IAppearance faceAppearance)
        {
            if (!bevelBuilder.ShouldPaintBevel(faceAppearance, DialFaceType.Background))
                return;

            var bevelBounds = bevelBuilder.GetBevelBounds(faceBounds);

            // The line style is cleared before the bevel appearance is applied. The outline is
            // then written as the path's bounds, points and point types.
            vectorData.ClearLineStyle();
            
            using (var bevelAppearance = bevelBuilder.GetBevelAppearance(faceAppearance))
                bevelAppearance.SetAppearance(service, vectorShape, vectorData, bevelBounds,
                    AppearanceDrawState.All,
                    bevelBounds, rotation, false);

            using (var path = CreateFacePath(bevelBounds))
                vectorData.DrawPath(path.GetBounds(), path.PathPoints, path.PathTypes);
        }
    }
}
