using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls.Dials
{
    /// <summary>
    /// Base for dials whose face is a circle on a pin with the grip as pointer.
    /// </summary>
    internal abstract class DialWithPinPainter : DialPainter
    {
        private const int DefaultWidth = 40;
        private const int DefaultHeight = 100;

        public override Size DefaultSize =>
                new Size(DefaultWidth, DefaultHeight);

        protected DialWithPinPainter(IDialPointerBoundsCalculator pointerBoundsCalculator) : base(pointerBoundsCalculator)
        {
        }

        public override GraphicsPath CreateFacePath(RectangleF shapeBounds)
        {
            return CreatePath(shapeBounds, CalculateFaceBounds);
        }
        
        /// <summary>
        /// Publish bounds are taken as face bounds already, so no face calculation is applied
        /// again.
        /// </summary>
        public override GraphicsPath CreateFacePathForPublish(RectangleF faceBoundsForPublish)
        {
            return CreatePath(faceBoundsForPublish, bounds => bounds);
        }

        /// <summary>
        /// Shared by editor and publish paths; only the way face bounds are derived differs.
        /// </summary>
        private GraphicsPath CreatePath(RectangleF bounds, Func<RectangleF, RectangleF> faceBoundsCalculatorFunc)
        {
            var path = new GraphicsPath();
            
            bounds = bounds.NormalizeRectangle();
            
            //Width or height is zero, then don't paint anything because nothing should be visible.
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return path;
            
            //Assume square face for this dial otherwise it wouldn't make sense.
            var faceBounds = faceBoundsCalculatorFunc.Invoke(bounds);

            //Only draw the ellipse and don't paint the pointer 
            //because for this dial the grip sits where the pointer would ordinarily normally be.
            path.AddEllipse(faceBounds);

            return path;
        }
        
        public override void AddDefaultFaceAppearance(IAppearance appearance)
        {
            appearance.Reset();
            appearance.QuickStyle =
                    QuickStyles.Load()[DialFaceQuickStyleBuilder.DialFaceStyleForegroundLight1];
        }

        public override void PaintFace(PaintLayerEventArgs e, IAppearance faceAppearance, Rectangle faceBounds,
            float rotation)
        {
            //Width or height is zero, then don't paint anything because nothing should be visible.
            if (faceBounds.Width == 0 || faceBounds.Height == 0)
                return;

            using (var path = CreateFacePath(faceBounds))
            {
                faceAppearance.Paint(e, e.Graphics, faceBounds, path, rotation);
            }
        }

        /// <summary>
        /// Pin dials add no face vector data.
        /// </summary>
        public override void AddFaceVectorDataCore(Zaldaren.Player.IPlayerService service, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwVectorShape vectorShape, Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData vectorData, float rotation, Rectangle faceBounds, Zaldaren.Design.IAppearance faceAppearance)
        {
        }
    }
}
