namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Zaldaren.Bridgewater.Player.Objects.Data;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Design.Shapes;

    /// <summary>
    /// Provides an <b>abstract</b> base class for drawing (complex shape) renderers.
    /// </summary>
    [Serializable]
    public abstract class DrawingShapeRenderer<TModel> : ShapeRenderer<TModel>, IDrawingShapeRenderer
        where TModel : DrawingShapeRendererModel, new()
    {
        #region Properties

        /// <summary>
        /// Uses the editing context's picture shape if there is one, else the shape itself; null
        /// when neither is a picture shape.
        /// </summary>
        [XmlIgnore]
        public IPictureShape Picture => (Shape.EditingContextShape<IPictureShape>() ?? Shape) as IPictureShape;

        /// <summary>
        /// Hook for subclasses to adjust the area the picture bitmap is painted into; by default
        /// the given bounds.
        /// </summary>
        protected virtual RectangleF GetBounds(RectangleF bounds)
        {
            return bounds;
        }

        protected override void SetAppearance(VectorDataArgs e)
        {
            base.SetAppearance(e);
            // Skipped during the mask pass, where DrawVectorData sets BackgroundOnly so only the
            // shape outline is emitted.
            if (e.BackgroundOnly == false)
            {
                if (Picture != null)
                {
                    var originalSize = Size.Empty;
                    var bounds = ImagingHelper.NormalizeRectangle(e.Bounds);
                    var lw = 0f;

                    // we need to check if the picture is outset
                    // we need to constrain the bounds below by the line weight
                    // because the image being drawn in fill needs to be constrained
                    // by the penalignment as well
                    if (Picture.Appearance.LineType != LineType.Hairline && 
                        Picture.PenAlignment == PenAlignment.Outset)
                    {
                        lw = Picture.Appearance.LineStyle.LineWidth;
                        if (lw > 1)
                        {
                            lw /= 2;
                            bounds.Inflate(-lw, -lw);
                        }
                    }

                    var imageData = Picture.GetImageData(e, ref originalSize, bounds.Size);
                    // Scale from the picture's source size to the fill area, e.g. 200 wide bounds
                    // over a 100 wide source gives 2. A zero source size gives infinity.
                    var x = bounds.Width / originalSize.Width;
                    var y = bounds.Height / originalSize.Height;
                    var vdata = e.VectorData;
                    if (imageData != null)
                    {
                        vdata.StartBitmapFill(
                            imageData.Id,
                            (Int32)bounds.Left,
                            (Int32)bounds.Top,
                            (Int32)bounds.Width,
                            (Int32)bounds.Height,
                            0, 0, 0, x, y, (Int32)Picture.Opacity);
                    }
                }
            }
        }

        /// <summary>
        /// With a picture fill, the shape is first emitted as background with no line style to form
        /// the mask; then the normal pass draws the picture fill.
        /// </summary>
        protected override void DrawVectorData(VectorDataArgs e)
        {
            if(Picture != null && e.Appearance.FillType != FillType.CheckMark)
            {
                // we need to set the vector data to the other renderer
                // to create our mask
                e.BackgroundOnly = true;
                this.SetAppearance(e);
                e.VectorData.ClearLineStyle();
                this.GetVectorData(e);

                // set the vertex to the parent renderer
                // so we can figure out the alpha blending needed
                e.VectorData.SetLineStyle();

                // clear the background only value
                e.BackgroundOnly = false;
            }
            base.DrawVectorData(e);
        }

        protected override void FillPath(PaintLayerEventArgs e, GraphicsPath path, RectangleF bounds)
        {
            var picture = Picture;
            var tag = (e as PaintLayeredEventArgs)?.Tag as IShapeState;
            // While painting a state, a picture that owns that state, or is the default shape, is
            // replaced by the state's default shape if that shape is a picture.
            if (tag != null && e.Contains(PaintState.State) && picture != null)
            {
                if((picture.HasStates && picture.States.Contains(tag) ||
                    picture.IsDefaultShape))
                {
                    picture = (tag.DefaultShape as IPictureShape) ?? picture;
                }
            }

            // we always use the parent picture shape, we keep the original reference
            // to the child state shape
            if (picture != null)
            {
                var appearance = picture.Appearance;
                // The render mask pass only paints check-mark fills, in solid black; other fills
                // leave the mask empty.
                if (e.Contains(PaintState.ShapeRenderMask))
                {
                    if (appearance.FillType == FillType.CheckMark)
                    {
                        e.Graphics.FillPath(System.Drawing.Brushes.Black, path);
                    }
                }
                else if (PictureLayer.IppIsSupported(picture, e))
                {
                    // Graphics state is saved and restored so the smoothing change does not leak
                    // into later painting.
                    var gst = e.Graphics.Save();
                    try
                    {
                        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        (picture.Layer as PictureLayer).PaintWithMask(e, path);
                    }
                    finally
                    {
                        e.Graphics.Restore(gst);
                    }
                }
                else
                {
                    // we need to fall back to the default implementation
                    // to draw the background for the shape because the image
                    // is scaled to fit and thus has low quality.
                    base.FillPath(e, path, bounds);

                    var gst = e.Graphics.Save();
                    try
                    {
                        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                        // create a bitmap of the picture in the whole size of the canvas
                        // draw the picture on it and then use as a texture brush for the
                        // shape path that we want to draw

                        bounds = GetBounds(e.Bounds);
                        // The picture is painted into an offscreen bitmap at the origin (srect)
                        // and then used as a texture for the path.
                        var irect = ImagingHelper.NormalizeRectangle(Rectangle.Round(bounds));
                        var srect = irect;
                        srect.Offset(-srect.X, -srect.Y);

                        using (var bitmap = new Bitmap(irect.Width, irect.Height, PixelFormat.Format32bppArgb))
                        {

                            using (var g = System.Drawing.Graphics.FromImage(bitmap))
                            {
                                // we need to send an arg with the ORIGINAL bounds so that things
                                // like text renderers start drawing from the correct (original) spot
                                using (var extendedArg = new PaintLayerEventArgs(e.ImageContext, g, irect,
                                    irect, angle: 0f, e.PaintState, e.DrawHandleState, String.Empty, e.Tag, null, e.DrawingTheme))
                                {
                                    // we give the picture layer some point to timing issues if the
                                    // renderer has not been yet initialized --> this is mostly the case
                                    // when the application is installing (upgrading)
                                    (picture.Layer as PictureLayer).OnPaintImage(extendedArg, srect, true);
                                }
                            }
                            // Negative bounds mean a flipped shape, so the bitmap is flipped to
                            // match; both negative gives FlipXY.
                            var rft = RotateFlipType.RotateNoneFlipNone;
                            if(bounds.Width < 0)
                            {
                                rft = RotateFlipType.RotateNoneFlipX;
                            }
                            if(bounds.Height < 0)
                            {
                                rft = rft == RotateFlipType.RotateNoneFlipX ? RotateFlipType.RotateNoneFlipXY : RotateFlipType.RotateNoneFlipY;
                            }
                            if(rft != RotateFlipType.RotateNoneFlipNone)
                            {
                                bitmap.RotateFlip(rft);
                            }

                            // Clamp keeps the texture from tiling past the bitmap edges.
                            using (System.Drawing.Brush brush = new TextureBrush(bitmap, WrapMode.Clamp))
                            {
                                // we need to reset the origin because we are using a global graphics
                                // object
                                var boundsn = ImagingHelper.NormalizeRectangle(e.Bounds);
                                // The transform moves the brush origin to the shape's corner, and
                                // the path is shifted back by the same amount, so the texture
                                // lines up with the path.
                                e.Graphics.TranslateTransform(boundsn.Left, boundsn.Top);

                                // we need to translate the destination path for the brush to be in
                                // the correct space.
                                using (var translatedPath = path.Clone() as GraphicsPath)
                                {
                                    using (var mat = new Matrix())
                                    {
                                        mat.Translate(-boundsn.X, -boundsn.Y);
                                        translatedPath.Transform(mat);
                                        e.Graphics.FillPath(brush, translatedPath);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        e.Graphics.Restore(gst);
                    }
                }
            }
            else
            {
                base.FillPath(e, path, bounds);
            }
        }
        #endregion

        #region Protected Properties

        protected IShapeRenderer PlaceholderRenderer
        {
            get
            {
                // Null when the shape has no placeholder.
                return Shape.Placeholder?.Renderer;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Enables the vertex for this shape.
        /// </summary>
        public Boolean VertexSet
        {
            get
            {
                return Model.VertexSet;
            }
            set
            {
                // VertexSet false means angle or offset values come from the placeholder renderer.
                this.RegisterUndo(() => Model.VertexSet, value, nameof(VertexSet));
            }
        }

        #endregion

        #region Constructors

        protected DrawingShapeRenderer(IShape shape, TModel model)
            : base(shape, model)
        {
        }

        protected DrawingShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Protected Methods

        protected override Boolean LegacySetObjectData(SerializationEntry entry,
                                                       IFormatterConverter c,
                                                       StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }
            // A saved vertexSet entry is consumed here.
            if (entry.Name == SerializationConstants.VertexSet)
            {
                Model.VertexSet = c.ToBoolean(entry.Value);
                return true;
            }
            return false;
        }

        #endregion

        #region Serialization Constants

        private static class SerializationConstants
        {
            #region Fields

            public const String VertexSet = "vertexSet";

            #endregion
        }

        #endregion
    }
}
