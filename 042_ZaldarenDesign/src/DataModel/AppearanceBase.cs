/*
 * Paints picture and overlay fills, measures how far an appearance draws beyond its bounds, and
 * passes asset and consumer queries on to the picture fill and the callback object. Picture
 * painting takes one of two paths. A layered target that carries bits and is not printing hands
 * the work to PictureFill.PaintFill. Any other target gets a texture brush built from a
 * premultiplied copy of the image, placed by the tile or stretch settings, then used to fill the
 * path. The update and suspend counters are clamped at zero. Model changes reach each sub-object
 * that already exists, drop cached colors, and re-run deserialization before notifying.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Xml.Serialization;
using Zaldaren.DataModel.Attributes;
using System.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.Model;
using Zaldaren.Runtime.Remoting;
using System.Drawing.Imaging;
using static Zaldaren.DataModel.Extensions;
using Zaldaren.DataModel.Design.Appearance.PictureFill;
using System.ComponentModel.Design;
using System.Windows;
using Zaldaren.Windows;
using Zaldaren.Design.Shapes.Simple.Lines;
using static Zaldaren.Design.DataModel.AppearanceHelper;
using IServiceProvider = System.IServiceProvider;

namespace Zaldaren.Design.DataModel
{
    public abstract partial class Appearance<TModel> : ModelDisposableItem<TModel>, IAppearance, IAppearancePrivateData
        where TModel : AppearanceModel, new()
    {
        #region Fill/Line painting

        /// <summary>
        /// The path is filled in the coordinates of g. clipRect decides where the picture is
        /// placed. A negative width or height in itemBounds mirrors the image. rotation is applied
        /// to the brush only when the fill must not turn with the shape.
        /// </summary>
        private void PaintPictureFill(PaintLayerEventArgs e, Graphics g, RectangleF clipRect, GraphicsPath path, RectangleF itemBounds, float rotation, bool rotateWithShape = true)
        {
            // Layered targets with pixel bits take the PaintFill route, except when printing,
            // which falls through to the brush path below.
            if(e is PaintLayeredEventArgs layeredEventArgs && layeredEventArgs.Bits != null)
            {
                if(!layeredEventArgs.PaintState.HasFlag(PaintState.Print))
                {
                    var fillPath = path;
                    // A TransformPoint callback moves the fill by the shift it applies to the
                    // item's center. For example, a center at (50,50) mapped to (60,45) gives
                    // dx=10 and dy=-5.
                    if (layeredEventArgs.TransformPoint != null)
                    {
                        var center = itemBounds.Center();
                        var newCenter = layeredEventArgs.TransformPoint(center);
                        var dx = newCenter.X - center.X;
                        var dy = newCenter.Y - center.Y;

                        itemBounds.Offset(dx, dy);
                        // The clip is replaced by the shifted bounds, so the original clipRect
                        // takes no part in the layered transform case.
                        clipRect = itemBounds;

                        // The path is cloned before it is moved so the caller's path keeps its
                        // coordinates.
                        using(var clone = (GraphicsPath)fillPath.Clone())
                        {
                            using (var translate = new Matrix(1, 0, 0, 1, dx, dy))
                            {
                                clone.Transform(translate);
                                PictureFill.PaintFill(e, clipRect, clone, itemBounds, rotation, rotateWithShape);
                            }
                        }

                    }
                    else
                    {
                        PictureFill.PaintFill(e, clipRect, fillPath, itemBounds, rotation, rotateWithShape);
                    }

                    // Layered painting is complete here, so no texture brush is built for this
                    // target.
                    return;
                }
            }

            // Counter-rotation is needed only when rotation is nonzero and either the picture fill
            // or the caller says not to rotate with the shape. With both flags true the inner test
            // is false, so dorotate is false and the picture turns with the shape.
            var dorotate = ((this.PictureFill.RotateWithShape && rotateWithShape) == false) && rotation != 0;
            // With counter-rotation, the clip is replaced by RotateRectangle's result, so
            // placement below works in that rectangle.
            if (dorotate)
                clipRect = ImagingHelper.RotateRectangle(clipRect, rotation);

            // The fill's SyncRoot serializes image access with other code that locks the same
            // picture fill.
            lock (PictureFill.SyncRoot)
            {
                // The container is disposed when painting ends. A missing container or image ends
                // the method without filling anything.
                using (var container = PictureFill.GetImage())
                {
                    var image = container?.Image;

                    if (image == null)
                        return;

                    using (var fillbrush = new PictureFill.PictureFillBrush())
                    {
                        // The working bitmap matches the source size in premultiplied ARGB.
                        // PictureFill.Paint draws the fill's own settings into it before any brush
                        // exists.
                        using (var mod = new Bitmap(image.Width, image.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
                        {
                            using (var gg = Graphics.FromImage(mod))
                            {
                                GraphicsUnit gu = GraphicsUnit.Pixel;

                                // Pixel-unit bounds of the source serve as both the source and the
                                // destination area for the inner paint.
                                RectangleF bounds = image.GetBounds(ref gu);

                                Zaldaren.Design.DataModel.PictureFill.Paint(gg, this.PictureFill, image, new RectangleF(0, 0, mod.Width, mod.Height), bounds, bounds, e.DrawingTheme, Color.Empty, noCache: false, clampNonTile: false, e);
                            }

                            // A negative item width mirrors the bitmap horizontally.
                            if (itemBounds.Width < 0)
                                mod.RotateFlip(RotateFlipType.RotateNoneFlipX);
                            // Rotating 180 degrees and then flipping on X gives a vertical flip,
                            // which mirrors the bitmap for a negative item height.
                            if (itemBounds.Height < 0)
                                mod.RotateFlip(RotateFlipType.Rotate180FlipX);


                            // A null blend means the mode needs no blending. Otherwise the blend
                            // color is resolved against the theme and applied to the bitmap before
                            // the brush is built, so the brush samples the blended pixels.
                            var blend = BlendFactory.Create(this.PictureFill.BlendMode);

                            if (blend != null)
                            {
                                System.Drawing.Color color = this.PictureFill.BlendColor.ToColor(e.DrawingTheme);

                                blend.Apply(mod, color);
                            }


                            // The brush is stored on fillbrush, whose using block ends its
                            // lifetime together with the bitmap.
                            fillbrush.TextureBrush = new TextureBrush(mod);

                            var brush = fillbrush.TextureBrush;
                            if (brush != null)
                            {

                                brush.ResetTransform();
                                // When tiling, MirrorType is cast straight to a WrapMode. When not
                                // tiling, Clamp keeps the single stretched image from repeating.
                                brush.WrapMode = this.PictureFill.Tile ? (WrapMode)this.PictureFill.MirrorType : WrapMode.Clamp;

                                if (this.PictureFill.Tile)
                                {
                                    // Tiling paints only when both scales are positive. If either
                                    // is zero or negative, the method ends without filling.
                                    if (this.PictureFill.ScaleX > 0 && this.PictureFill.ScaleY > 0)
                                    {
                                        const float PERCENT = 100F;

                                        // Scales are stored as percentages, so 50 becomes 0.5 and
                                        // 100 becomes 1, which skips the scale step.
                                        var scaleX = this.PictureFill.ScaleX / PERCENT;
                                        var scaleY = this.PictureFill.ScaleY / PERCENT;
                                        if (scaleX != 1 || scaleY != 1)
                                        {
                                            brush.ScaleTransform(scaleX, scaleY, MatrixOrder.Append);
                                        }

                                        if (this.PictureFill.OffsetX != 0 || this.PictureFill.OffsetY != 0)
                                        {
                                            // The offset is appended after the scale, so it moves
                                            // the tile by that many pixels and is not scaled.
                                            brush.TranslateTransform(this.PictureFill.OffsetX, this.PictureFill.OffsetY, MatrixOrder.Append);
                                        }


                                        // Centering example: a clip with left 10 and width 200,
                                        // and a 100-pixel image at scale 0.5, give pictureWidth 50
                                        // and xLeft = 10 + (200 - 50) / 2 = 85.
                                        var pictureWidth = (mod.Width * scaleX);
                                        var xLeft = clipRect.Left + (clipRect.Width - pictureWidth) / 2;

                                        var pictureHeight = (mod.Height * scaleY);
                                        var yTop = clipRect.Top + (clipRect.Height - pictureHeight) / 2;

                                        // The one-letter constants are aliases that keep the
                                        // switch short. An alignment outside the nine cases leaves
                                        // the tile origin set only by the offsets.
                                        const ContentAlignment A = ContentAlignment.TopLeft;
                                        const ContentAlignment B = ContentAlignment.TopCenter;
                                        const ContentAlignment C = ContentAlignment.TopRight;
                                        const ContentAlignment D = ContentAlignment.MiddleLeft;
                                        const ContentAlignment E = ContentAlignment.MiddleCenter;
                                        const ContentAlignment F = ContentAlignment.MiddleRight;
                                        const ContentAlignment G = ContentAlignment.BottomLeft;
                                        const ContentAlignment H = ContentAlignment.BottomCenter;
                                        const ContentAlignment I = ContentAlignment.BottomRight;

                                        switch (this.PictureFill.Alignment)
                                        {
                                            case A:
                                                brush.TranslateTransform(clipRect.X, clipRect.Y, MatrixOrder.Append);
                                                break;
                                            case B:
                                                brush.TranslateTransform(
                                                            xLeft,
                                                            clipRect.Y, MatrixOrder.Append);
                                                break;
                                            case C:
                                                // Right alignment subtracts the scaled picture
                                                // width, the same width used for centring.
                                                brush.TranslateTransform(
                                                     clipRect.Right - pictureWidth,
                                                     clipRect.Y, MatrixOrder.Append);
                                                break;
                                            case D:
                                                brush.TranslateTransform(
                                                    clipRect.X,
                                                     yTop, MatrixOrder.Append);
                                                break;
                                            case E: 
                                                brush.TranslateTransform(
                                                           xLeft,
                                                            yTop, MatrixOrder.Append);
                                                break;
                                            case F:
                                                brush.TranslateTransform(
                                                    clipRect.Right - pictureWidth,
                                                      yTop, MatrixOrder.Append);
                                                break;
                                            case G:
                                                brush.TranslateTransform(
                                                     clipRect.X,
                                                     clipRect.Bottom, MatrixOrder.Append);
                                                break;
                                            case H:
                                                brush.TranslateTransform(
                                                           xLeft,
                                                    clipRect.Bottom, MatrixOrder.Append);
                                                break;
                                            case I:
                                                brush.TranslateTransform(
                                                    clipRect.Right - pictureWidth,
                                                    clipRect.Bottom, MatrixOrder.Append);
                                                break;
                                        }

                                        // The Transform getter of a GDI+ brush returns a copy of
                                        // the matrix. The rotated copy must therefore be assigned
                                        // back. It turns about the clip center after the alignment
                                        // translation.
                                        if (dorotate)
                                        {
                                            using (var transform = brush.Transform)
                                            {
                                                transform.RotateAt(-rotation, clipRect.Center(), MatrixOrder.Append);
                                                brush.Transform = transform;
                                            }
                                        }

                                        // The fill uses the caller's untouched path. The tiled
                                        // case returns here so it never reaches the stretch code.
                                        g.FillPath(brush, path);

                                        return;
                                    }

                                }
                              else
                                {
                                    // Stretch mode shrinks the drawing area by margins given as
                                    // percentages of the clip size. For width 200 with OffsetLeft
                                    // 10 and OffsetRight 10, left is 20 and right is 180. These
                                    // values are relative to (0,0). The clip location is added at
                                    // the end.
                                    var drawRect = clipRect;
                                    var left = (this.PictureFill.OffsetLeft / 100) * drawRect.Width;
                                    var top = (this.PictureFill.OffsetTop / 100) * drawRect.Height;

                                    var right = drawRect.Width - (this.PictureFill.OffsetRight / 100) * drawRect.Width;
                                    var bottom = drawRect.Height - (this.PictureFill.OffsetBottom / 100) * drawRect.Height;

                                    drawRect = RectangleF.FromLTRB(left, top, right, bottom);

                                    // The ScaleTransform calls below use the default prepend
                                    // order. The texture is therefore scaled first and then
                                    // shifted by left and top, which keeps the margins in clip
                                    // units.
                                    brush.TranslateTransform(left, top, MatrixOrder.Append);

                                    // drawRect starts at the origin, so it equals clipRect only
                                    // for a clip at (0,0) with no margins. This branch also
                                    // requires design-time painting, no counter-rotation, and an
                                    // image smaller than the area in both dimensions.
                                    if (drawRect == clipRect && mod.Width < drawRect.Width && mod.Height < drawRect.Height && dorotate == false &&
                                    e != null && e.PaintState == PaintState.Design)
                                    {
                                        // Dividing by the size less one pixel scales slightly
                                        // more. For example, a 100-pixel image across 300 gives
                                        // 300/99, about 3.03, instead of 3.
                                        brush.ScaleTransform(drawRect.Width / ( mod.Width - 1), drawRect.Height / (mod.Height - 1));
                                    }
                                    else
                                    {
                                        // The image is mapped exactly onto the inset area. For
                                        // example, 100 pixels across a width of 160 gives a scale
                                        // of 1.6.
                                        brush.ScaleTransform((drawRect.Width / mod.Width), (drawRect.Height / mod.Height));
                                    }



                                    var pt = clipRect.Location;

                                    // Moving by minus half the clip size, rotating, then moving
                                    // back, all appended, turns the texture about the clip's own
                                    // center before the final move to the clip location.
                                    if (dorotate)
                                    {
                                        
                                        brush.TranslateTransform(-clipRect.Width / 2, -clipRect.Height / 2, MatrixOrder.Append);
                                        brush.RotateTransform(-rotation, MatrixOrder.Append);
                                        brush.TranslateTransform(clipRect.Width / 2, clipRect.Height / 2, MatrixOrder.Append);
                                     }

                                    // This last appended step moves everything built relative to
                                    // the origin onto the clip's real position.
                                    brush.TranslateTransform(pt.X, pt.Y, MatrixOrder.Append);

                                    g.FillPath(brush, path);

                                }
                            }

                        }
                    }
                }
            }
        }



        /// <summary>
        /// Only a linear gradient overlay on a solid main fill is written into the vector data.
        /// Every other overlay or fill combination leaves v untouched.
        /// </summary>
        private void SetOverlayFill(bwVectorData v, RectangleF r, AppearanceDrawState state, RectangleF itemBounds, float rotation, DrawingTheme drawingTheme)
        {

            switch (OverlayFillType)
            {
                case FillType.Gradient:
                    if (GradientOverlayFill.Type == GradientType.Linear && FillType == FillType.Solid)
                    {
                        GradientOverlayFill.SetFill(v, r, state, itemBounds, rotation, drawingTheme, Shine);
                    }

                    break;
            }
        }

        /// <summary>
        /// A linear gradient overlay paints over a solid fill. It also paints over any other fill
        /// type when an underlay bitmap is supplied. Other overlay types paint nothing here.
        /// </summary>
        private void PaintOverlayFill(Graphics g, GraphicsPath path, RectangleF srcBounds, RectangleF dstBounds, float rotation, bool rotateWithShape, DrawingTheme drawingTheme, float alphaMultiplier, Bitmap fillUnderlay = null)
        {

            switch (OverlayFillType)
            {
                case FillType.Gradient:

                    if (GradientOverlayFill.Type == GradientType.Linear)
                    {
                        if (FillType == FillType.Solid || fillUnderlay != null)
                        {
                            GradientOverlayFill.PaintFill(g, path, srcBounds, dstBounds, rotation, rotateWithShape, drawingTheme, fillUnderlay, alphaMultiplier);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Grows the rectangle by the stroke width on each side, so the total width grows by twice
        /// that. Shadow, glow and reflection then extend it in turn, and each later step measures
        /// the area already reached.
        /// </summary>
        public RectangleF DisplayRectangle(RectangleF clipRect, bool includeShadow = true)
        {
            var lineWeight = StrokeWidthInPixels;

            clipRect.Inflate(lineWeight, lineWeight);

            // Callers can leave the shadow out even when it is visible.
            if (Shadow.Visible && includeShadow)
            {
                var angle = Shadow.Angle;
                var dist = Shadow.Distance;
                var middle = new PointF(0f, 0f);

                // Rotating the point (distance, 0) about the origin by the shadow angle gives the
                // shadow's offset vector.
                var endpoint = ImagingHelper.RotatePoint(new PointF(dist, 0f), middle, angle);

                var shadowRect = clipRect;

                shadowRect.Offset(endpoint.X, endpoint.Y);

                // Shadow size is a percentage of the shape. For example, 120 gives 0.2, so each
                // side grows by 20 percent of the shifted rectangle's size, and the blur radius is
                // then added on every side.
                var size = ((Shadow.Size - 100f) / 100f);
                shadowRect.Inflate(shadowRect.Width * size, shadowRect.Height * size);
                shadowRect.Inflate(Shadow.Blur, Shadow.Blur);

                // Perspective shadows grow further by fixed fractions of the shadow height,
                // horizontally and vertically.
                if (Shadow.PresetGroup == ShadowPresetGroup.Perspective)
                {
                    var oblique = shadowRect.Height * 0.36024845f;
                    size = shadowRect.Height * 0.22360249f;
                    shadowRect.Inflate(oblique, size);
                }
                // The union keeps the shape and its offset shadow together, whichever way the
                // shadow falls.
                clipRect = RectangleF.Union(clipRect, shadowRect);
            }

            if (GlowType != GlowType.None)
            {
                // Glow grows every side by three quarters of the spread. For example, a spread of
                // 10 adds 7.5.
                var size = ((GlowSpread / 2f) * 1.5f);
                clipRect.Inflate(size, size);
            }

            if (ReflectionType != ReflectionType.None)
            {
                var reflection = ReflectionAttribute.GetReflection(ReflectionType);
                var offsetfixed = reflection.Offset;
                // Reflection adds height below the rectangle only. With height 100 and offset 0,
                // Full spread adds 50 and HalfExtreme adds about 33.3. Any other spread adds the
                // full 100.
                var reflectheight = clipRect.Height + offsetfixed;
                if (reflection.Spread == ReflectionSpreadType.Full)
                    reflectheight = reflectheight / 2;
                else if (reflection.Spread == ReflectionSpreadType.HalfExtreme)
                    reflectheight = reflectheight / 3;

                clipRect.Height += reflectheight;
            }

            return clipRect;
        }
        #endregion

        #region Assets and replace etc

        /// <summary>
        /// Replacement is forwarded whatever the fill type, while asset references and the asset
        /// GUID count only when the fill is a picture.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            PictureFill.ReplaceAsset(replacementAssetInfo);
        }

        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            if (FillType == FillType.Picture)
            {
                PictureFill.AddAssetReference(calculator);
            }
        }

        public Guid AssetLibraryAssetGuid => FillType == FillType.Picture ? PictureFill.AssetLibraryAssetGuid : Guid.Empty;

        #endregion // Assets

        #region Consumer

        /// <summary>
        /// Null when there is no callback or it is not an asset consumer. The members below then
        /// return an empty string, IndexPath.Empty, null or false.
        /// </summary>
        private IAssetConsumer Consumer => Callback as IAssetConsumer;

        public string ConsumerName => Consumer?.ConsumerName ?? "";
        public IndexPath IndexPath => Consumer?.IndexPath ?? IndexPath.Empty;
        public IAssetConsumerSlide ConsumerSlide => Consumer?.ConsumerSlide;
        public bool IsContainedWithinScene(object scene) => Consumer?.IsContainedWithinScene(scene) ?? false;
        public bool IsContainedWithinSlide(object slide) => Consumer?.IsContainedWithinSlide(slide) ?? false;
        /// <summary>
        /// Slides are checked before shapes. A consumer that is neither does nothing.
        /// </summary>
        public void Navigate()
        {
            if (Consumer is ISlideBase sl)
            {
                ProjectNavigator.ShowSlide(sl);
            }
            else if (Consumer is IShape sp)
            {
                ProjectNavigator.ShowShape(sp);
            }
        }

        #endregion // Consumer

        #region Defaults and Property Stores

        /// <summary>
        /// True only when both the model's fill type and line type are left at Default.
        /// </summary>
        public bool UsesDefaults => ModelFillType == FillType.Default && ModelLineType == LineType.Default;

        /// <summary>
        /// Resolution order is this appearance's override, then the callback's scheme, then the
        /// project's current theme scheme.
        /// </summary>
        [XmlIgnore]
        public ThemeColorScheme ColorScheme
        {
            get
            {
                if (ColorSchemeOverride != ThemeColorScheme.Default)
                {
                    return ColorSchemeOverride;
                }

                if (Callback != null)
                {
                    return Callback.ColorScheme;
                }

                return ProjectProvider.CurrentThemeColorScheme;
            }
        }

        [XmlAttribute("clrSchemeOverride")]
        public ThemeColorScheme ColorSchemeOverride
        {
            // A model value equal to the model default counts as unset, so the default fill
            // appearance's override is used when such an appearance exists.
            get
            {
                if (Model.ColorSchemeOverride == AppearanceModel.Defaults.ColorSchemeOverride)
                {
                    var defaultAppearance = GetDefaultAppearance(AppearanceDefault.Fill);
                    if (defaultAppearance != null)
                    {
                        return defaultAppearance.ColorSchemeOverride;
                    }
                }

                return Model.ColorSchemeOverride;
            }
            set
            {
                // The setter goes through the undo registration, so the change can be undone.
                RegisterUndoAction(() => Model.ColorSchemeOverride, value);
            }
        }

        #endregion

        #region ForeColor

        public Color GetForeColorValue(DrawingTheme drawingTheme) => ForeColor.ToColor(drawingTheme, ColorSchemeOverride);

        #endregion

        #region AppearanceBase.BeginUpdate

        /// <summary>
        /// Begin and end calls nest through the counter. An extra EndUpdate would push it below
        /// zero, so it is reset to zero.
        /// </summary>
        public void BeginUpdate() => Interlocked.Increment(ref updatecount);


        public void EndUpdate()
        {
            if (Interlocked.Decrement(ref updatecount) < 0)
            {
                updatecount = 0;
            }
        }


        #endregion

        #region Suspend/Resume

        /// <summary>
        /// Suspend and Resume nest the same way as BeginUpdate and EndUpdate, and the state lasts
        /// while the count is positive.
        /// </summary>
        [XmlIgnore]
        public bool Suspended => suspendcount > 0;

        public void Suspend() => System.Threading.Interlocked.Increment(ref suspendcount);

        public void Resume()
        {
            if (System.Threading.Interlocked.Decrement(ref suspendcount) < 0)
            {
                suspendcount = 0;
            }
        }

        #endregion

        #region Visible
        /// <summary>
        /// Default fill or line types count as visible here because only None hides them.
        /// </summary>
        public bool Visible =>
            (FillType != FillType.None) ||
            (LineType != LineType.None) ||
            (Shadow.Visible);

        #endregion

        #region ModelItem<TModel>.OnModelChanged

        /// <summary>
        /// The base update runs first. Only sub-objects that already exist are refreshed, because
        /// the null checks avoid creating them.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();

            solidFill?.OnModelChanged();
            gradientFill?.OnModelChanged();
            pictureFill?.OnModelChanged();
            patternFill?.OnModelChanged();
            lineStyle?.OnModelChanged();
            solidLine?.OnModelChanged();
            gradientLine?.OnModelChanged();
            gradientOverlayFill?.OnModelChanged();
            shadow?.OnModelChanged();
            rotation3D?.OnModelChanged();

            // Cached colors and 3D format are cleared so they do not keep values taken from the
            // previous model.
            glowColor = null;
            foreColor = null;
            defaultForeColor = null;

            foreColor = null;
            glowColor = null;
            innerStrokeColor = null;
            format3D = null;

            // Deserialization setup is re-run on the new model before listeners, including the
            // parent, are notified.
            this.OnDeserialization(null);

            NotifyChangeAndSkipClearOfStyles(notifyParent: true);
        }

        #endregion

        #region Case Table 

        /// <summary>
        /// Applies a picture style while keeping the current picture fill settings. A style that
        /// exposes a model goes through one undoable action. Other styles are copied directly, with
        /// the picture fill saved to a temporary object and restored afterwards.
        /// </summary>
        public void SetPictureStyle(IPictureStyle pictureStyle)
        {
            if (pictureStyle is IModelElementProvider pp)
            {
                // The current picture settings are copied onto a fill built from the style. Its
                // model is cloned before the using block ends, so the undo state no longer needs
                // the temporary object.
                using (PictureFill newpictureFill = new PictureFill(pictureStyle))
                {
                    newpictureFill.CopyFrom(PictureFill);

                    RegisterUndoAction<(TModel model, FillType fillType, LineType lineType, PictureFillModel picFill)>(
                        ApplyPictureStyleState,
                        GetPictureStyleState,
                        (pp.Model.Clone<TModel>(true), pictureStyle.FillType, pictureStyle.LineType, newpictureFill.Model.Clone<PictureFillModel>(true))
                    );
                }
            }
            else
            {
                // CopyFrom(pictureStyle) overwrites the picture fill as well. The temporary copy
                // is what restores it afterwards.
                using (PictureFill temp = new PictureFill(pictureStyle))
                {
                    temp.CopyFrom(PictureFill);
                    CopyFrom(pictureStyle);
                    PictureFill.CopyFrom(temp);
                }
            }
        }

        #endregion

        /// <summary>
        /// Changes sourceModel in place, so that fields left at Default, empty or zero take this
        /// appearance's values and copying does not reset them. It returns the effective fill and
        /// line types, where Default resolves to this appearance's current types.
        /// </summary>
        private (
                        FillType fillType, LineType lineType
                 )
            PrepareSourceAppearanceForCopy(IAppearance source, TModel sourceModel)
        {
            if (sourceModel.ForeColor.IsEmpty)
                sourceModel.ForeColor = this.Model.ForeColor.Clone<ForeColorModel>(true);

            if (sourceModel.ColorSchemeOverride == ThemeColorScheme.Default)
                sourceModel.ColorSchemeOverride = this.Model.ColorSchemeOverride;

            if (sourceModel.QuickStyleGuid == Guid.Empty)
                sourceModel.QuickStyleGuid = this.Model.QuickStyleGuid;

            if (sourceModel.BackgroundStyleGuid == Guid.Empty)
                sourceModel.BackgroundStyleGuid = this.Model.BackgroundStyleGuid;

            var fillType = source.FillType;
            if (fillType == FillType.Default)
            {
                fillType = FillType;
            }
            var lineType = source.LineType;
            if (lineType == LineType.Default)
            {
                lineType = LineType;
            }

            if (sourceModel.GradientOverlayFill.OverlayFillType == FillType.Default)
                sourceModel.GradientOverlayFill.OverlayFillType = this.Model.GradientOverlayFill.OverlayFillType;

            if (sourceModel.InnerStroke.Value == BoolState.Default)
                sourceModel.InnerStroke.Value = this.Model.InnerStroke.Value;

            if (sourceModel.InnerStroke.Color.IsEmpty)
                sourceModel.InnerStroke.Color = this.Model.InnerStroke.Color.Clone<ThemeColorModel>(true);

            // A stroke width of zero counts as unset and is taken from this model.
            if (sourceModel.InnerStroke.Width == 0)
                sourceModel.InnerStroke.Width = this.Model.InnerStroke.Width;

            // Arrow defaults are filled only when the owner is a line shape, so other shapes keep
            // the source's arrow settings as they are.
            if (Callback is ILineBaseShape)
            {
                if (sourceModel.LineStyle.Arrow.Begin.Type == ArrowType.Default)
                    sourceModel.LineStyle.Arrow.Begin.Type = this.Model.LineStyle.Arrow.Begin.Type;

                if (sourceModel.LineStyle.Arrow.Begin.Size == ArrowSize.Default)
                    sourceModel.LineStyle.Arrow.Begin.Size = this.Model.LineStyle.Arrow.Begin.Size;

                if (sourceModel.LineStyle.Arrow.End.Type == ArrowType.Default)
                    sourceModel.LineStyle.Arrow.End.Type = this.Model.LineStyle.Arrow.End.Type;

                if (sourceModel.LineStyle.Arrow.End.Size == ArrowSize.Default)
                    sourceModel.LineStyle.Arrow.End.Size = this.Model.LineStyle.Arrow.End.Size;
            }

            return (fillType, lineType);
        }
    }
}
