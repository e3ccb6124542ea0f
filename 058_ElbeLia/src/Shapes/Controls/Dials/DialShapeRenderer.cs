/*
 * Renders a dial shape and builds its hit-test path and vector export, passing the geometry and
 * painting work to the dial's style painter. Painting first works out which dial to draw, from the
 * layer's state tag or from the shape's slide state. It then chooses face or pointer painting from
 * the face type and the paint state. Outside the plain active state, it also rebuilds the hit path
 * from the pointer and face outlines. Handles are turned off, and a static helper maps quick-style
 * identifiers to a dial style.
 */
using Zaldaren;
using Zaldaren.Windows.Forms;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes.Controls.Dials;
using ElbeLia.Shapes.Simple;

namespace ElbeLia.Shapes.Controls.Dials
{
    [Serializable]
    public sealed class DialShapeRenderer : DrawingShapeRenderer, IDialShapeRenderer
    {
        /// <summary>
        /// Element name this renderer uses in XML; the new modifier hides the base constant that
        /// has the same name.
        /// </summary>
        public new const string LocalName = "dial";

        protected override XName XName
        {
            get { return LocalName; }
        }
        
        /// <summary>
        /// Looked up again through DialShape on every access, so the painter follows the shape that
        /// currently resolves.
        /// </summary>
        private IDialPainter StylePainter => DialShape.StylePainter;

        /// <summary>
        /// Prefers the default context shape and falls back to the renderer's own shape. For a
        /// state shape, it returns the shape held by the slide's state instead. The result is null
        /// when neither of these is a dial.
        /// </summary>
        private IDialShape DialShape
        {
            get
            {
                var dialShape = Shape.DefaultContextShape<IDialShape>() ?? Shape as IDialShape;

                if (dialShape != null && dialShape.IsStateShape)
                {
                    var shapeState = dialShape.Slide as IShapeState;
                    if (shapeState != null)
                        return shapeState.Shape as IDialShape;
                }
                return dialShape;
            }
        }

        public DialShapeRenderer(IShape shape) : base(shape)
        {
        }

        public DialShapeRenderer(DialShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public DialShapeRenderer(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private DialShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            
        }

        /// <summary>
        /// The event args must be a PaintLayeredEventArgs, or the cast throws. The active state
        /// without mouse-over or disabled uses the custom action mapping and returns early. Every
        /// other state uses the default mapping and then replaces the hit path.
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            //Paint as the state carried by the layer, or the shape's own slide state.
            var shapeState = ((PaintLayeredEventArgs)e).Tag as IShapeState ?? Shape.Slide as IShapeState;
            // When there is a state, its default shape is painted, not the state's own shape as
            // DialShape would return. A shape that is not a dial paints nothing.
            var dialShape = (shapeState != null ? shapeState.DefaultShape : Shape) as IDialShape;
            if (dialShape == null)
                return;

            var faceType = DialPainterFactory.GetDialFaceTypeFromDialStyle(dialShape.Style);
            // Each value is rounded to whole pixels, e.g. (10.4, 5.6, 99.6, 50.2) becomes (10, 6,
            // 100, 50).
            var bounds = Rectangle.Round(e.Bounds.NormalizeRectangle());
            if (e.Contains(PaintState.ActiveState) && 
                !e.Contains(PaintState.MouseOver) && 
                !e.Contains(PaintState.Disabled))
            {
                // Returning here leaves the previously set hit path unchanged while the dial
                // paints in the active state.
                GetCustomPaintActionForDialFaceType(faceType).Invoke(e, dialShape, bounds);
                return;
            }

            GetDefaultPaintActionForDialFaceType(faceType).Invoke(e, dialShape, bounds);

            // Rebuilds the hit path from the rounded bounds: pointer and face outlines from
            // AddToPath, then adjusted by TransformPath before SetPath stores it.
            var path = new GraphicsPath();
            AddToPath(path, bounds);
            TransformPath(path, bounds);
            SetPath(path);
        }

        /// <summary>
        /// Active-state mapping: a Background face type paints the face, and every other face type
        /// paints the pointer.
        /// </summary>
        private Action<PaintLayerEventArgs, IDialShape, Rectangle> GetCustomPaintActionForDialFaceType(
            DialFaceType faceType)
        {
            switch (faceType)
            {
                case DialFaceType.Background:
                    return PaintFace;
                default:
                    return PaintPointer;
            }
        }

        /// <summary>
        /// Non-active mapping, the reverse of the active one: Background paints the pointer, and
        /// other face types paint the face.
        /// </summary>
        private Action<PaintLayerEventArgs, IDialShape, Rectangle> GetDefaultPaintActionForDialFaceType(DialFaceType faceType)
        {
            switch (faceType)
            {
                case DialFaceType.Background:
                    return PaintPointer;
                default:
                    return PaintFace;
            }
        }

        /// <summary>
        /// Always uses FaceAppearance whatever the paint state, and passes the dial's rotation so
        /// the face is drawn turned.
        /// </summary>
        private void PaintFace(PaintLayerEventArgs e, IDialShape dial, Rectangle bounds)
        {
            dial.StylePainter.PaintFace(e, dial.FaceAppearance, bounds, dial.Rotation);
        }

        /// <summary>
        /// The appearance comes from the paint state unless the layer tag carries a MetafileState,
        /// whose appearance then wins. No rotation is passed.
        /// </summary>
        private void PaintPointer(PaintLayerEventArgs e, IDialShape dial, Rectangle bounds)
        {
            var appearance = dial.GetAppearanceFromPaintState(e.PaintState);

            if (e.Tag is MetafileState tagAppearance)
                appearance = tagAppearance.Appearance;

            dial.StylePainter.PaintPointer(e, appearance, dial.FaceAppearance, bounds, null);
        }

        /// <summary>
        /// A path with fewer than two points, such as the empty path returned for zero-size pointer
        /// bounds, is skipped rather than added.
        /// </summary>
        private bool PathIsValid(GraphicsPath path)
        {
            return path.PathData.Points.Length > 1;
        }

        /// <summary>
        /// Adds the pointer outline first and then the face outline, each as its own unconnected
        /// figure. Bounds with no area after normalizing add nothing, and both temporary paths are
        /// disposed after they are copied.
        /// </summary>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var normalized = bounds.NormalizeRectangle();
            if (normalized.Width <= 0 || normalized.Height <= 0)
                return;

            //Pointer hit area.
            using (var pointerPath = DialShape.StylePainter.CreatePointerPath(normalized))
            {
                if (PathIsValid(pointerPath))
                    path.AddPath(pointerPath, false);
            }

            //Face hit area.
            using (var facePath = DialShape.StylePainter.CreateFacePath(normalized))
            {
                if (PathIsValid(facePath))
                    path.AddPath(facePath, false);
            }
        }

        /// <summary>
        /// No handle points are returned, so the dial shows no handles; HandleContains never hits
        /// and SetHandlePos does nothing, to match.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[] { };
        }

        protected override bool HandleContains(int x, int y)
        {
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
        }

        /// <summary>
        /// Exports only the pointer geometry. As in PaintPointer, a MetafileState on the args
        /// overrides the appearance taken from the paint state.
        /// </summary>
        protected override void GetVectorData(VectorDataArgs e)
        {
            var bounds = Rectangle.Round(e.Bounds.NormalizeRectangle());
            if (bounds.Width.Equals(0) || bounds.Height.Equals(0))
                return;

            var appearance = Shape.GetAppearanceFromPaintState(e.PaintState);

            //We need to deal with overrides
            var state = e.MetafileState;
            if (state != null)
                appearance = state.Appearance;

            StylePainter.AddPointerVectorData(e.VectorData, Rectangle.Round(bounds), appearance);
        }

        /// <summary>
        /// Normalizing first means a rectangle with negative size gives the same face as its
        /// flipped form.
        /// </summary>
        public RectangleF GetFaceRectangle(RectangleF bounds)
        {
            bounds = bounds.NormalizeRectangle();
            return StylePainter.CalculateFaceBounds(bounds);
        }

        /// <summary>
        /// Identifiers in the second set map to Style2. Every other identifier, known or unknown,
        /// gives Style1.
        /// </summary>
        public static DialStyle QuickStyleToDialStyle(IQuickStyle quickStyle)
        {
            //Are we a standard style
            if (quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Dark1 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Light1 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent1 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent2 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent3 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent4 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent5 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Accent6 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle1Custom1
                )
                return DialStyle.Style1;

            if (quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Dark1 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Light1 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent1 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent2 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent3 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent4 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent5 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Accent6 ||
                quickStyle.Guid == DialPointerQuickStyleBuilder.DialStyle2Custom1
                )
                return DialStyle.Style2;

            // Fallback used for quick styles that are not recognized.
            return DialStyle.Style1;
        }
    }
}
