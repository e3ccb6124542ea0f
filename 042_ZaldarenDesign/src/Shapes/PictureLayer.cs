/*
 * Draws a picture shape on a slide and handles its interactive cropping. OnPaintImage takes the
 * shape's image under the shape's SyncRoot lock. It may swap in the full image or a cached
 * dissolve blend, works out the source and destination rectangles for flips, crops and metafiles,
 * and passes the result to PictureFill.Paint. In cropping mode the layer changes drag edges,
 * cursors, handles, frame bounds and paint state. A crop drag runs through OnMouseDown,
 * OnMouseMove and OnMouseUp using startcroplocation, startcroprect and sourcecroprect, where the
 * painting code writes sourcecroprect. OnPaintShapeLayer uses IppIsSupported to choose between
 * PaintWithMask and the base painting path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Shapes;

public class PictureLayer : ShapeLayer
{
    /// <summary>
    /// Cached result of the dissolve blend. It is built once in OnPaintImage and reused until a
    /// paint arrives with a different e.Language, which blendimageLanguage records. It is released
    /// when that language changes and in ClearBlendImage, and the disposal step at the end of
    /// OnPaintImage leaves it alone.
    /// </summary>
    Bitmap blendimage;
    ILanguage blendimageLanguage;

    #region Constructors
    
    /// <summary>
    /// Adds no state of its own; the base layer keeps the layers collection and the shape.
    /// </summary>
    public PictureLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Paints the picture into bounds. It returns early when the shape gives no image. It holds the
    /// shape's SyncRoot for the whole paint so the image containers stay valid while their images
    /// are used. drawAsShape turns off the full-image swap, the pixel-size destination and the
    /// outline drawn at the end.
    /// </summary>
    public virtual unsafe void OnPaintImage(PaintLayerEventArgs e, RectangleF bounds, bool drawAsShape)
    {
        var shape = this.Shape as IPictureShape;
        var theme = e.DrawingTheme;
        // A MetafileState carried in e.Tag overrides the appearance taken from the paint state;
        // PaintWithMask and IppIsSupported use the same precedence.
        var appearance = Shape.GetAppearanceFromPaintState(e.PaintState);
        var state = e.Tag as MetafileState;
        if (state != null)
            appearance = state.Appearance;
        // Read before the lock; the crop branches below test this value, not a fresh one.
        var cropping = shape.IsCropping;
        lock (shape.SyncRoot)
        {
            // The image is requested at the context's scale only when the context exists and
            // neither print preview nor describe-picture is active. For example, a context at
            // scale 2 asks GetImage for a double-size image; otherwise scale 1 is used.
            float scale = 1f;
            if (e.ImageContext is { } && (!e.Contains((PaintState.PrintPreview)) && !e.Contains((PaintState.DescribePicture))))
                scale = (e.ImageContext.Scale);

            // The container is disposed when the method leaves. Its Image is compared by reference
            // later, so any derived bitmap that is a different object is disposed separately.
            using (var img = shape.GetImage(e.PaintState, scale))
            {

                Image image = img?.Image;
                if (image is null)
                    return;
                IImageContainer fullimg = null;
                // The uncropped full image replaces the normal one only when describing the
                // picture for a non-print target, not drawing as a shape, and not cropped. The
                // same four conditions gate the destination-size logic further down.
                if (e.Contains((PaintState.DescribePicture)) && !e.Contains((PaintState.Print)) && !drawAsShape && !shape.Cropped)
                    fullimg = shape.GetFullImage();
                // A using statement on a null reference is allowed and does nothing, so this is
                // harmless when no full image was fetched.
                using (fullimg)
                {
                    if (fullimg is not null)
                        image = fullimg.Image;
                    // Keeps the image as it is before blending, so non-dissolve paths can switch
                    // back to it after the blend step has replaced image.
                    var bitmap = image;

                    if (e.Contains((PaintState.Mask)))
                    {
                        // In a mask pass a raster image is not drawn. Only the appearance fill is
                        // painted with the Mask flag, and the method returns. Metafiles continue
                        // through the normal path.
                        if ((image is Bitmap))
                        {
                            Shape.Appearance.Paint(e, e.Graphics, e.Bounds, e.Angle, AppearanceDrawState.Fill | AppearanceDrawState.Mask);
                            return;
                        }
                    }

                    if (shape.BlendOperation == (Zaldaren.Enums.BlendOperation.Dissolve) && !e.Contains((PaintState.Mask)))
                    {
                        // The blend depends on the slide background, which is drawn for a given
                        // language. A cached blend made for another language is thrown away and
                        // rebuilt.
                        if (blendimage is not null && !Equals(blendimageLanguage, e.Language))
                        {
                            blendimage.Dispose();
                            blendimage = null;
                        }

                        if (blendimage is null)
                        {
                            // The blend bitmap takes the normalized bounds truncated to whole
                            // pixels. The slide background is drawn into it first, so it holds the
                            // backdrop the picture is mixed with.
                            var rect = ImagingHelper.NormalizeRectangle(bounds);
                            var slide = (ISlideBase)Shape.Slide;
                            var size = rect.Size.ToSize();
                            blendimage = new Bitmap(size.Width, size.Height, e.Graphics);
                            blendimageLanguage = e.Language;
                            using (var graphics = Graphics.FromImage(blendimage))
                                slide.DrawBackground(
                                graphics,
                                new RectangleF(0, 0, size.Width, size.Height),
                                slide as IImageContext,
                                theme,
                                null,
                                e.Language);

                            // The picture is resampled to the same pixel size as the backdrop so
                            // that byte offsets in both locked buffers point at the same pixel.
                            using (var forcolor = new Bitmap(bitmap, size))
                            {
                                // Both bitmaps are locked as 24 bits per pixel, 3 bytes each. Rows
                                // may be padded, so every row starts at j times that bitmap's own
                                // stride, not at width times 3.
                                var bdcolor = blendimage.LockBits(new Rectangle(0, 0, blendimage.Width, blendimage.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                                try
                                {
                                    var bdfcolor = forcolor.LockBits(new Rectangle(0, 0, forcolor.Width, forcolor.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                                    try
                                    {
                                        int strideColor = bdcolor.Stride;
                                        int strideForeColor = bdfcolor.Stride;

                                        IntPtr ptrColor = bdcolor.Scan0;
                                        IntPtr ptrForeColor = bdfcolor.Scan0;

                                        byte* scancolor = (byte*)ptrColor;
                                        byte* scanforcolor = (byte*)ptrForeColor;

                                        for (int j = 0; j < size.Height; j++)
                                        {
                                            // Works byte by byte over width times 3, handling each
                                            // colour channel on its own with the same formula.
                                            for (int i = 0; i < size.Width * 3; i++)
                                            {
                                                // backc is read from the resized picture and forec
                                                // from the backdrop; the result is written back into
                                                // the backdrop buffer.
                                                byte backc = scanforcolor[i + j * strideForeColor];
                                                byte forec = scancolor[i + j * strideColor];

                                                // Backdrop channels below 128 are darkened by the
                                                // product 2ab/255, the others lightened by 255 -
                                                // 2(255-a)(255-b)/255, clamped to 0..255 and
                                                // truncated. For example, picture 200 over backdrop
                                                // 100 gives 156, and picture 200 over backdrop 200
                                                // gives 231.
                                                if (forec < 128)
                                                    scancolor[i + j * strideColor] =
                                                        (byte)Math.Max(
                                                            Math.Min(backc / 255f * forec / 255f * 255f * 2f, 255f),0f);
                                                else
                                                    scancolor[i + j * strideColor] =
                                                        (byte)Math.Max(
                                                        Math.Min(255f - ((255 - backc) / 255f) * ((255 - forec) / 255f) * 255f * 2f, 255f),0f);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        // Each unlock sits in its own finally, so a failure while
                                        // locking or mixing still releases whichever buffer was
                                        // locked.
                                        forcolor.UnlockBits(bdfcolor);
                                    }
                                }
                                finally
                                {
                                    blendimage.UnlockBits(bdcolor);
                                }
                            }
                        }
                        // From here the cached blend is the image; the code at 192 restores the
                        // unblended picture for any other blend operation.
                        image = blendimage;
                    }

                    var bounds2 = bounds;

                    var g = e.Graphics;
                    // Saved state is restored in the outer finally, undoing the interpolation,
                    // smoothing and clip changes made below, even on the early return for an empty
                    // image.
                    var gs = g.Save();
                    try
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = SmoothingMode.AntiAlias;

                        var destration = ImagingHelper.NormalizeRectangle(bounds2);
                        var recoverBounds = false;
                        // recoverBounds marks a mirrored layer, which shows as a negative bounds
                        // width or height. It makes the flip code below produce a mirrored copy of
                        // the image.
                        if (e.Contains((PaintState.DescribePicture)) && !e.Contains((PaintState.Print)) && !drawAsShape && !shape.Cropped)
                        {
                            recoverBounds = bounds.Width < 0 || bounds.Height < 0;
                            // Adjust dest Rect if Image Width and height are greater than allowed in vectored context
                            if (shape.Publish3X(image))
                            {
                                if (!e.Contains((PaintState.Mask)))
                                {
                                    destration.Width *= 3;
                                    destration.Height *= 3;
                                }

                                destration = RectangleF.Intersect(destration,
                                    new RectangleF(destration.Left, destration.Top, image.Width, image.Height));
                                destration = DrawingHelper.ShrinkImageToFit(new RectangleF(destration.Left, destration.Top, 2048, 2048), destration, image);
                            }
                            else
                            {
                                // Without Publish3X the destination takes the image's own pixel
                                // bounds, so the picture is described at its native size. Mirrored
                                // layers and mask passes keep the normalized bounds.
                                if (!recoverBounds && !e.Contains((PaintState.Mask)))
                                {
                                    var unit = GraphicsUnit.Pixel;
                                    destration = image.GetBounds(ref unit);
                                }
                            }

                            // bounds2 keeps its normalized position but takes the destination's
                            // size, so later painting and clipping match what was chosen above.
                            bounds2 = ImagingHelper.NormalizeRectangle(bounds2);
                            bounds2.Width = destration.Width;
                            bounds2.Height = destration.Height;
                        }

                        var srcrect = new RectangleF(0, 0, destration.Width, destration.Height);

                        // Only the dissolve operation keeps the cached blend; any other operation
                        // returns to the unblended image saved before the blend step.
                        if (shape.BlendOperation != (Zaldaren.Enums.BlendOperation.Dissolve))
                            image = bitmap;
                        if (image is not null)
                            srcrect = new RectangleF(0, 0, image.Width, image.Height);

                        // The crop rectangle is stored in ImageBounds units and converted here to
                        // image pixels. For example, a 2000 px wide image with 500-unit
                        // ImageBounds gives scaleX 4, so a crop left of 50 becomes 200 px. During
                        // a crop drag, LastCropRect is used in place of CropRectangle.
                        if (shape.Cropped)
                        {
                            srcrect = cropping && IsDragging ? shape.PrivatePictureShapeData.LastCropRect : shape.CropRectangle;

                            var cropUnit = GraphicsUnit.Pixel;
                            var srcsize = image.GetBounds(ref cropUnit);
                            var imgBounds = shape.ImageBounds;
                            float scaleX = srcsize.Width / imgBounds.Width;
                            float scaleY = srcsize.Height / imgBounds.Height;

                            float x = srcrect.Left;
                            float y = srcrect.Top;
                            float w = srcrect.Width;
                            float h = srcrect.Height;

                            x *= scaleX;
                            y *= scaleY;
                            w *= scaleX;
                            h *= scaleY;

                            srcrect = new RectangleF(x, y, w, h);

                            if (e.Contains((PaintState.DescribePicture)))
                            {
                                // Mirrored axes move the source window to the opposite side. With
                                // a 1000 px image, a 400 px window at X 100 and a negative width,
                                // zoomable or raster pictures get X = 600 - 100 = 500, while other
                                // pictures get X = 100 + 600 = 700.
                                if (shape.CanZoom || !shape.IsVectored)
                                {
                                    if (bounds.Width < 0f)
                                        srcrect.X = (int)Math.Round(image.Width - srcrect.Width) - srcrect.X;
                                    if (bounds.Height < 0)
                                        srcrect.Y = (int)Math.Round(image.Height - srcrect.Height) - srcrect.Y;
                                }
                                else
                                {
                                    if (bounds.Width < 0f)
                                        srcrect.X += (int)Math.Round(image.Width - srcrect.Width);
                                    if (bounds.Height < 0)
                                        srcrect.Y += (int)Math.Round(image.Height - srcrect.Height);
                                }

                                srcrect = ImagingHelper.NormalizeRectangle(srcrect);
                            }
                        }

                        // An image with no pixels draws the error marker, or nothing when
                        // describing the picture, and stops. The outer finally still restores the
                        // graphics state.
                        if (image is null || image.Height == 0 || image.Width == 0)
                        {
                            if (!e.Contains((PaintState.DescribePicture)))
                                ShapeLayer.DrawError(g, destration);
                            return;
                        }

                        var picture = shape as IPictureFormat;
                        // disposeImage is what actually gets drawn. It may become a new bitmap
                        // owned by this method, which the finally block disposes unless it is one
                        // of the borrowed images.
                        var disposeImage = image;

                        try
                        {

                            if (recoverBounds)
                            {
                                // The flip follows the sign of the layer's own Width and Height,
                                // not the bounds: negative width gives FlipX, negative height
                                // FlipY, and both give FlipXY.
                                var flip = RotateFlipType.RotateNoneFlipNone;
                                if (Width < 0)
                                    flip = RotateFlipType.RotateNoneFlipX;
                                if (Height < 0)
                                    flip = flip == RotateFlipType.RotateNoneFlipX
                                        ? RotateFlipType.RotateNoneFlipXY
                                        : RotateFlipType.RotateNoneFlipY;
                                if (flip != RotateFlipType.RotateNoneFlipNone)
                                {
                                    var flipUnit = GraphicsUnit.Pixel;
                                    // A metafile is turned into a raster before flipping. Up to
                                    // 2048 px per side it keeps its size. Larger ones are shrunk
                                    // into a 2048 box, keep the source resolutions, and get
                                    // srcrect reset to the new pixel size. The metafile is then
                                    // drawn across its own bounds into the bitmap.
                                    if (image is Metafile)
                                    {
                                        var bounds3 = ((Metafile)image).GetBounds(ref flipUnit);
                                        if (image.Width <= 2048 && image.Height <= 2048)
                                            disposeImage = new Bitmap(image);
                                        else
                                        {
                                            // Need to create a new bitmap to fit specific size values
                                            var limits = new Rectangle(0, 0, 2048, 2048);
                                            var source = new Rectangle(0, 0, (int)bounds3.Width, (int)bounds3.Height);
                                            source = DrawingHelper.ShrinkImageToFit(limits, source, image);
                                            disposeImage = new Bitmap(image, source.Size);
                                            // Maintain src rectangle location when horizontal and vertical resolutions were different for original image object. 
                                            ((Bitmap)disposeImage).SetResolution(image.HorizontalResolution, image.VerticalResolution);
                                            srcrect = new RectangleF(0, 0, source.Width, source.Height);
                                        }

                                        using (var gfx = Graphics.FromImage(disposeImage))
                                            gfx.DrawImageUnmanaged(image, new RectangleF(0, 0, disposeImage.Width, disposeImage.Height), bounds3, null);
                                    }
                                    else
                                        disposeImage = new Bitmap(image);

                                    // With no ColorKey the copy is flipped in place. Otherwise the
                                    // copy is drawn into a new 32-bit ARGB raster through a source
                                    // rectangle with negative width or height. For example,
                                    // 0,0,300,200 mirrored on X becomes X 300, width -300.
                                    if (ColorKey.IsEmpty)
                                        disposeImage.RotateFlip(flip);
                                    else
                                    {
                                        var r = disposeImage.GetBounds(ref flipUnit);
                                        if (flip == RotateFlipType.RotateNoneFlipX || flip == RotateFlipType.RotateNoneFlipXY)
                                        {
                                            r.X = r.Right;
                                            r.Width *= -1;
                                        }
                                        if (flip == RotateFlipType.RotateNoneFlipY || flip == RotateFlipType.RotateNoneFlipXY)
                                        {
                                            r.Y = r.Bottom;
                                            r.Height *= -1;
                                        }

                                        var raster = new Bitmap(disposeImage.Width, disposeImage.Height, PixelFormat.Format32bppArgb);
                                        using (var gfx = Graphics.FromImage(raster))
                                            gfx.DrawImageUnmanaged(disposeImage, new Rectangle(0, 0, raster.Width, raster.Height), r, null);
                                        var oldImage = disposeImage;
                                        disposeImage = raster;

                                        // The intermediate copy is disposed only when it is a new
                                        // bitmap, never when it is the image owned by either
                                        // container.
                                        if (!ReferenceEquals(oldImage, img?.Image))
                                        {
                                            if (!ReferenceEquals(oldImage, fullimg?.Image))
                                            {
                                                oldImage.Dispose();
                                                oldImage = null;
                                            }
                                        }
                                    }
                                }
                            }

                            // disposeImage is still a metafile only when no flip copy was made, so
                            // it is the same object as image. Its header bounds become the source,
                            // and a crop rectangle is shifted by the header's origin.
                            if (disposeImage is Metafile)
                            {
                                srcrect = (RectangleF)((image as Metafile).GetMetafileHeader().Bounds);
                                if (shape.Cropped)
                                {
                                    var cropRect = cropping && IsDragging ? shape.PrivatePictureShapeData.LastCropRect : shape.CropRectangle;
                                    cropRect.Offset(srcrect.Location);
                                    srcrect = cropRect;
                                }
                            }

                            // An uncropped raster always uses its full pixel area as the source,
                            // overriding earlier source choices.
                            if (disposeImage is Bitmap && !shape.Cropped)
                                srcrect = new Rectangle(0, 0, disposeImage.Width, disposeImage.Height);

                            // Under a MetafileState the picture settings are read through a
                            // wrapper over the overriding appearance instead of from the shape
                            // itself.
                            var fmt = picture;
                            if (state is not null)
                                fmt = new PictureFormat(shape, appearance);

                            // In live cropping (not print preview) the whole image is drawn twice.
                            // It is drawn at full strength inside the crop frame, and again
                            // outside it with the extra argument 50 and a translucent black cover.
                            // The code then returns through the finally blocks.
                            if (cropping && !e.Contains((PaintState.PrintPreview)))
                            {
                                var cropRect = cropping && IsDragging ? shape.PrivatePictureShapeData.LastCropRect : shape.CropRectangle;

                                var cropPaintUnit = GraphicsUnit.Pixel;
                                var srcsize = image.GetBounds(ref cropPaintUnit);
                                var imgBounds = shape.ImageBounds;
                                float scaleX = (float)(srcsize.Width / imgBounds.Width);
                                float scaleY = (float)(srcsize.Height / imgBounds.Height);

                                float x = (float)cropRect.Left;
                                float y = (float)cropRect.Top;
                                float w = (float)cropRect.Width;
                                float h = (float)cropRect.Height;

                                x *= scaleX;
                                y *= scaleY;
                                w *= scaleX;
                                h *= scaleY;

                                cropRect = new RectangleF(x, y, w, h);

                                // scaleX and scaleY become crop pixels per item unit. For example,
                                // an 800 px crop drawn 400 units wide gives 2, so a crop left of
                                // 200 px places b's left edge 100 units before bounds2 and makes b
                                // the image width divided by 2.
                                scaleX = (float)(w / bounds2.Width);
                                scaleY = (float)(h / bounds2.Height);

                                var location = Location;
                                // While the whole layer is being moved, the crop frame follows the
                                // drag position rather than the stored location.
                                if (this.StageLayers.IsDragging && this.DragEdge == DragEdge.Move)
                                    location = DrawLocation;

                                var d = location;

                                // When the shape is a state shape and another shape is the visible
                                // context, the frame is shifted by the origin of the shape that
                                // owns the slide state.
                                if (base.Shape.IsStateShape && !ReferenceEquals(base.Shape.VisibleContextShape(), shape))
                                {
                                    if (shape.Slide as IShapeState is { } state1)
                                    {
                                        var offset = state1.Shape.Origin;
                                        d.Offset(offset);
                                        if (shape.Cropped)
                                            location.Offset(offset);
                                    }
                                }

                                g.CompositingQuality = CompositingQuality.HighSpeed;

                                var b = RectangleF.Empty;

                                var gs1 = g.Save();
                                try
                                {

                                    g.SetClip(ImagingHelper.NormalizeRectangle(d), CombineMode.Intersect);
                                    b = new RectangleF(
                                        (float)(bounds2.Left - cropRect.Left / scaleX),
                                        (float)(bounds2.Top - cropRect.Top / scaleY),
                                        (float)(image.Width / scaleX),
                                        (float)(image.Height / scaleY));
                                    PictureFill.Paint(g, fmt, image, b, srcsize, srcsize, theme, shape.ColorKey, true, true, e);
                                }
                                finally
                                {
                                    g.Restore(gs1);
                                }

                                // Records where the whole image was drawn; OnMouseMove uses it to
                                // turn pointer movement into image units.
                                this.sourcecroprect = b;
                                using (SolidBrush sbrush = new SolidBrush(Color.FromArgb(100, 0, 0, 0)))
                                {
                                    var gssource = g.Save();
                                    try
                                    {
                                        g.SetClip(ImagingHelper.NormalizeRectangle(d), CombineMode.Exclude);
                                        PictureFill.Paint(g, fmt, image, b, srcsize, srcsize, theme, shape.ColorKey, true, true, e, 50);
                                        var r1 = ImagingHelper.NormalizeRectangle(b);
                                        g.FillRectangle(sbrush, r1);

                                        // While a crop drag is in progress, a dashed grey border
                                        // one pixel outside the image marks its full extent.
                                        if (this.IsDraggingCrop)
                                        {
                                            using (Pen mask = new Pen(Color.FromArgb(190, 190, 190)))
                                            {
                                                mask.DashStyle = DashStyle.Dash;
                                                r1 = Rectangle.Round(r1);
                                                r1.Inflate(1f, 1f);
                                                g.DrawRectangle(mask, r1.Left, r1.Top, r1.Width, r1.Height);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        g.Restore(gssource);
                                    }

                                    // After the overlay's saved state is restored, the clip is
                                    // replaced by the crop frame. The outer saved state removes
                                    // this clip at the end.
                                    g.SetClip(ImagingHelper.NormalizeRectangle(d), CombineMode.Replace);
                                }
                            }

            GraphicsState gs3 = null;
            try
            {
                // A cropped picture outside crop mode is clipped to bounds2 so that only the
                // cropped part shows; the saved state is restored in the finally.
                if (shape.Cropped && !cropping)
                {
                    gs3 = g.Save();
                    g.SetClip(ImagingHelper.NormalizeRectangle(bounds2), CombineMode.Intersect);
                }

                // A mirrored cropped raster reflects the source window inside the image. For
                // example, with bounds4 right at 1000, a window from 100 to 500 becomes 500 to
                // 900.
                if (shape.Cropped && !e.Contains((PaintState.DescribePicture)) && !(disposeImage is Metafile))
                {
                    var boundsUnit = GraphicsUnit.Pixel;
                    var bounds4 = disposeImage.GetBounds(ref boundsUnit);
                    if (bounds2.Width < 0)
                        srcrect = RectangleF.FromLTRB(bounds4.Right - srcrect.Right, srcrect.Top, bounds4.Right - srcrect.Left,
                            srcrect.Bottom);
                    if (bounds2.Height < 0)
                        srcrect = RectangleF.FromLTRB(srcrect.Left, bounds4.Bottom - srcrect.Bottom, srcrect.Right,
                            bounds4.Bottom - srcrect.Top);
                }

                var asset = shape.Asset;
                // The IPP path is allowed only when the drawing is unrotated, at scale exactly 1,
                // of a bitmap, for a shape with no asset or one from the assets or content
                // library, and not for a thumbnail.
                var _useIppSupport =
                    !e.Rotated && (e.ImageContext.Scale == 1 && disposeImage is Bitmap &&
                                (asset is null || asset.AssetType == (AssetType.AssetsLibrary) || asset.AssetType == (AssetType.ContentLibrary)));
                if (_useIppSupport)
                    _useIppSupport = !e.Contains((PaintState.Thumbnail));

                // Trims the source window to the bitmap's pixels so rounding or mirroring cannot
                // ask for area outside it.
                if ((disposeImage as Bitmap) is { } bmp1)
                    srcrect = RectangleF.Intersect(srcrect, new RectangleF(0, 0, bmp1.Width, bmp1.Height));

                PictureFill.Paint(g, fmt, disposeImage, bounds2, srcrect, destration, theme, shape.ColorKey, true, _useIppSupport, e);
            }
            finally
            {
                if (gs3 is not null)
                    g.Restore(gs3);
            }
            
        }
                        finally
                        {
                            // The drawn image is disposed only when it is none of the image
                            // container's image, the full image or the cached blend, that is, only
                            // a bitmap made in this method.
                            if (!ReferenceEquals(disposeImage, img?.Image))
                            {
                                if (!ReferenceEquals(disposeImage, fullimg?.Image) && !ReferenceEquals(disposeImage, blendimage))
                                {
                                    disposeImage.Dispose();
                                    disposeImage = null;
                                }
                            }
                        }

                        // NB: appearance isn't painted if the picture is being
                        // drawn as a shape
                        if (!drawAsShape && !e.Contains((PaintState.DescribePicture)))
                            appearance.Paint(e, g, bounds2, e.Angle, AppearanceDrawState.Line, null);
                    }
                    finally
                    {
                        g.Restore(gs);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Vector data from the base layer comes first, then the picture shape appends its own.
    /// </summary>
    protected override void AddVectorData(bwSlideBase slide, VectorDataArgs e)
    {
        base.AddVectorData(slide, e);
        ((IPictureShape)Shape).AddVectorData(e);
    }

    /// <summary>
    /// Snapping is turned off while cropping, so crop edges follow the pointer exactly; otherwise
    /// the base behaviour is unchanged.
    /// </summary>
    protected override bool CalcNewLocation(Layer layer, DragEdge dragedge, MouseEventArgs e, bool snap, float? fixedWidth, float? fixedHeight, out RectangleF newlocation, out float newrotation, bool focused, float angle = 0)
    {
        var pictureShape = this.Shape as IPictureShape;
        if (pictureShape is { } && pictureShape.Cropping)
            snap = false;

        return base.CalcNewLocation(layer, dragedge, e, snap, fixedWidth, fixedHeight, out newlocation, out newrotation, focused, angle);
    }

    /// <summary>
    /// Returns how far a centre shift moves once turned by the layer's rotation, minus the
    /// unrotated shift. For example, a centre move of (10,0) at 180 degrees becomes (-10,0), so the
    /// offset returned is (-20,0).
    /// </summary>
    private PointF CropOffset(RectangleF newLocation, RectangleF oldLocation)
    {
        var newCenterPoint = newLocation.Center();
        var oldCenterPoint = oldLocation.Center();

        var crop = newCenterPoint.Subtract(oldCenterPoint);
        var rotatedCrop = ImagingHelper.RotatePoint(crop, new PointF(), Rotation);
        var rotateOffset = rotatedCrop.Subtract(crop);
        return rotateOffset;  // Move back rotated portion
    }

    /// <summary>
    /// This offset is public so that the move links layer code can offset its nodes.
    /// </summary>
    public PointF LastCropOffset { get; private set; }

    /// <summary>
    /// Call this after you have offset all items attached or beneath a move link
    /// </summary>
    public void ResetLastCropOffset()
    {
        // Reset this once the offset has been applied to everything else.
        this.LastCropOffset = new PointF();
    }


    /// <summary>
    /// Scales the crop rectangle and image bounds by how much the crop is enlarged on the slide,
    /// then measures the rotated offset between their centres. For example, a 400-wide location
    /// over a 200-wide crop scales both by 2. It returns zero when the shape is not a picture.
    /// </summary>
    private PointF TotalCropOffset()
    {
        var pictureShape = this.Shape as IPictureShape;
        if (pictureShape is null)
            return new PointF();
        var zoomMagnitude = new PointF(pictureShape.Location.Width / pictureShape.CropRectangle.Width, pictureShape.Location.Height / pictureShape.CropRectangle.Height);
        return this.CropOffset(pictureShape.CropRectangle.Scale(zoomMagnitude), pictureShape.ImageBounds.Scale(zoomMagnitude));
    }

    /// <summary>
    /// LastCropOffset is the part already applied by OffsetNewLocationBasedOnRotation during the
    /// current crop resize.
    /// </summary>
    public PointF PreviousTotalCropOffset()
    {
        // Something was changed since the last time we checked so
        // we need to remove the last offset from the total offset.
        var totalOffset = this.TotalCropOffset();
        return totalOffset.Subtract(this.LastCropOffset);
    }

    /// <summary>
    /// Outside cropping the base rule applies. While cropping, a rotation of more than 0.01 degrees
    /// shifts the new location by the centre correction and stores it in LastCropOffset; otherwise
    /// LastCropOffset is cleared so no old shift remains.
    /// </summary>
    protected override RectangleF OffsetNewLocationBasedOnRotation(Layer layer, DragEdge dragEdge, RectangleF newLocation, RectangleF oldLocation)
    {
        // Only applies to cropping
        if (!((this.Shape as IPictureShape)?.Cropping == true))
            return base.OffsetNewLocationBasedOnRotation(layer, dragEdge, newLocation, oldLocation);

        var shiftedLocation = newLocation;

        if (Math.Abs(this.Rotation) > 0.01f)
        {
            // For when the image is cropped, we need to compensate for the misalignment of the image when scaling from a rotated cropping selection 
            this.LastCropOffset = this.CropOffset(newLocation, oldLocation);
            shiftedLocation.Offset(this.LastCropOffset);
        }
        else
        {
            this.LastCropOffset = new PointF();
        }

        return shiftedLocation;
    }

    /// <summary>
    /// While cropping, PaintCropping is added and Print removed from the paint state, so print-only
    /// branches in the painting code are skipped.
    /// </summary>
    protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
    {
        pstate = base.GetPaintState(imageContext, pstate);
        var shape = this.Shape as IPictureShape;
        if (shape is { } && shape.Cropping)
        {
            // NB: PaintCropping prevents the bits being borrowed
            pstate = pstate | PaintState.PaintCropping;
            pstate = pstate & ~PaintState.Print;
        }

        return pstate;
    }

    /// <summary>
    /// Dragging uses the same handle set as resizing.
    /// </summary>
    protected override Zaldaren.Drawing.Imaging.Handles GetDragHandles()
    {
        return this.GetSizeHandles();
    }

    /// <summary>
    /// The crop handle is always added to the base handles, so GetDragEdge can report crop edges.
    /// </summary>
    protected override Zaldaren.Drawing.Imaging.Handles DefaultSizeHandles
    {
        get
        {
            return base.DefaultSizeHandles | Zaldaren.Drawing.Imaging.Handles.Crop;
        }
    }

    /// <summary>
    /// Fits using the picture's own image under the shape lock. If the shape is not a picture or
    /// has no image, the base rule applies.
    /// </summary>
    protected override RectangleF ShrinkToFit(RectangleF target, RectangleF source)
    {
        // Define this method so that we shrink using the correct image
        lock (((ICollectionItem)this.Shape).SyncRoot)
        {
            if (this.Shape is IPictureShape shape)
            {
                using (var content = shape.GetImage())
                {
                    var image = content?.Image;
                    if (image is not null)
                        return DrawingHelper.ShrinkImageToFit(target, source, image);
                }
            }

            return base.ShrinkToFit(target, source);
        }
    }

    #endregion

    #region Protected Methods

    #region Cropping Support

    /// <summary>
    /// Set only by UpdateLastCropLocationChange; it holds a location delta, not a rectangle in
    /// place.
    /// </summary>
    public RectangleF LastCropLocationChange { get; private set; }

    /// <summary>
    /// Left and top edges store the pointer's move as a position change plus the negated size
    /// change; right and bottom edges change only the size. For example, dragging the left edge
    /// from 100 to 130 gives left 30 and width -30. Other edges leave all four at zero.
    /// </summary>
    protected override void UpdateLastCropLocationChange(RectangleF oldLocation, DragEdge dragEdge, PointF dragPosition)
    {
        float left = 0f;
        float top = 0f;
        float width = 0f;
        float height = 0f;

        switch (dragEdge)
        {
            case DragEdge.CropLeftMiddle:
                left = dragPosition.X - oldLocation.Left;
                width = -left;
                break;
            case DragEdge.CropTopCenter:
                top = dragPosition.Y - oldLocation.Top;
                height = -top;
                break;
            case DragEdge.CropRightMiddle:
                width = dragPosition.X - oldLocation.Right;
                break;
            case DragEdge.CropBottomCenter:
                height = dragPosition.Y - oldLocation.Bottom;
                break;
            case DragEdge.CropTopLeft:
                top = dragPosition.Y - oldLocation.Top;
                height = -top;
                left = dragPosition.X - oldLocation.Left;
                width = -left;
                break;
            case DragEdge.CropTopRight:
                top = dragPosition.Y - oldLocation.Top;
                height = -top;
                width = dragPosition.X - oldLocation.Right;
                break;
            case DragEdge.CropBottomLeft:
                height = dragPosition.Y - oldLocation.Bottom;
                left = dragPosition.X - oldLocation.Left;
                width = -left;
                break;
            case DragEdge.CropBottomRight:
                height = dragPosition.Y - oldLocation.Bottom;
                width = dragPosition.X - oldLocation.Right;
                break;
        }

        this.LastCropLocationChange = new RectangleF(left, top, width, height);
    }

    /// <summary>
    /// In cropping mode a body drag pans the image under the crop (Crop), and rotation is disabled.
    /// </summary>
    protected override DragEdge GetDragEdge(int x, int y)
    {
        var edge = base.GetDragEdge(x, y);
        if (this.Shape is IPictureShape shape && shape.Cropping)
        {
            if (edge == DragEdge.Move)
                return DragEdge.Crop;
            if (edge == DragEdge.Rotate)
                return DragEdge.None;
        }

        return edge;
    }

    /// <summary>
    /// The setter marks the shape dirty only when the value changes, so the dashed border and the
    /// hidden crop marks are repainted when a crop drag starts or ends.
    /// </summary>
    protected bool IsDraggingCrop
    {
        get
        {
            return this.isdraggingcrop;
        }
        set
        {
            if ((this.isdraggingcrop != value))
            {
                this.isdraggingcrop = value;
                if (this.Shape is IPictureShape s)
                    s.MakeDirty(true, DirtyReason.NonVisual);
            }

        }
    }

    bool isdraggingcrop;

    /// <summary>
    /// Scale seen by the last ShouldPaint call, used to force one repaint after a zoom change.
    /// </summary>
    float lastscale = 1f;

    /// <summary>
    /// Half the zoom icon's height while the icon is shown, otherwise 0; AdjustRenderRectangle adds
    /// it to the render height.
    /// </summary>
    float zoomheight;

    /// <summary>
    /// Starting a drag asks the shape to save its crop before anything changes; ending a drag
    /// triggers nothing extra.
    /// </summary>
    public override bool IsDragging
    {
        get
        {
            return base.IsDragging;
        }
        set
        {
            if ((this.IsDragging != value))
            {
                base.IsDragging = value;
                if (value)
                    ((IPictureShape)this.Shape).SaveCrop();
            }
        }
    }

    /// <summary>
    /// Where the whole image was last drawn in crop mode, set by OnPaintImage or by the IPP
    /// painter. It is empty until such a paint happens, and OnMouseMove scales pointer movement by
    /// it.
    /// </summary>
    RectangleF sourcecroprect = Rectangle.Empty;
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        // Only a left-button press on the crop body starts a crop drag; any other press clears the
        // flag.
        this.IsDraggingCrop = e.Button == MouseButtons.Left && this.DragEdge == DragEdge.Crop;
        if (this.IsDraggingCrop)
        {
            this.startcroplocation = e.Location;
            this.startcroprect = ((IPictureShape)this.Shape).CropRectangle;
        }
    }

    PointF startcroplocation = PointF.Empty;

    RectangleF startcroprect = RectangleF.Empty;

    /// <summary>
    /// While crop dragging, the pointer is turned back about the press point by the shape's
    /// rotation so the move is measured in the picture's own axes. The crop is then recomputed from
    /// the press-time rectangle rather than added to step by step.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (this.Shape is IPictureShape s && this.IsDraggingCrop)
        {
            var position = e.Location;
            if (s.Rotation != 0)
            {
                var pt = this.startcroplocation;
                position = Point.Round(ImagingHelper.RotatePoint(position, pt, -s.Rotation));
            }

            // The delta is start minus current, so moving the pointer right shifts the crop window
            // left and the image seems to follow the pointer.
            var deltax = this.startcroplocation.X - position.X;
            var deltay = this.startcroplocation.Y - position.Y;
            if (deltax == 0 && deltay == 0)
                return;
            s.CropRectangle = GetCropRectangleOnDragMove(this.startcroprect, this.sourcecroprect, s.ImageBounds, deltax, deltay, this.Width, this.Height);

            s.MakeDirty(true, DirtyReason.NonVisual);
        }
    }

    /// <summary>
    /// Turns a screen delta into image units by dividing by the ratio of drawn width to
    /// ImageBounds. For example, an image drawn 400 wide with 800-unit bounds gives 0.5, so a delta
    /// of -10 moves the crop by -20. Mirrored layers reverse the axis, zero image bounds use ratio
    /// 1, and a zero ratio gives an offset of 1.
    /// </summary>
    public static RectangleF GetCropRectangleOnDragMove(RectangleF startCropRect, RectangleF imageCropBounds,
        RectangleF imageBounds, float cropDeltaX, float cropDeltaY, float layerWidth, float layerHeight)
    {
        var scaleminx = imageBounds.Width == 0 ? 1f : imageCropBounds.Width / imageBounds.Width;
        var scaleminy = imageBounds.Height == 0 ? 1f : imageCropBounds.Height / imageBounds.Height;

        var differencex = scaleminx == 0 ? 1 : cropDeltaX / scaleminx;
        var differencey = scaleminy == 0 ? 1 : cropDeltaY / scaleminy;

        if (layerWidth < 0)
            differencex *= -1;
        if (layerHeight < 0)
            differencey *= -1;

        startCropRect.Offset(differencex, differencey);

        return startCropRect;
    }

    /// <summary>
    /// The base handles the release first; the crop drag flag is then cleared, which also marks the
    /// shape dirty if it was set.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        this.IsDraggingCrop = false;
    }

    /// <summary>
    /// In crop mode, the crop body or an ongoing crop drag shows the move cursor. Crop edges pick a
    /// cursor that matches how the shape is turned, and as a side effect store the matching edge in
    /// shape.PictureCrop.
    /// </summary>
    protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
    {
        var c = base.GetDragCursor(dragEdge, e);
        var shape = this.Shape as IPictureShape;
        if (shape.Cropping)
            if (dragEdge == DragEdge.Crop || this.IsDraggingCrop)
                return StandardCursors.Move;
        if (shape.Cropping)
            if (dragEdge == DragEdge.CropTopLeft || dragEdge == DragEdge.CropTopCenter ||
                dragEdge == DragEdge.CropRightMiddle || dragEdge == DragEdge.CropBottomRight ||
                dragEdge == DragEdge.CropBottomCenter || dragEdge == DragEdge.CropBottomLeft ||
                dragEdge == DragEdge.CropLeftMiddle || dragEdge == DragEdge.CropTopRight)
            {
                // Negative angles are brought into 0..360, so -30 becomes 330. The quarter the
                // angle falls in picks one of four cursor mappings: right covers 315 to 45, bottom
                // 45 to 135, left 135 to 225, top 225 to 315.
                var r = Rotation;
                if (r < 0)
                    r = 360f + r;
                var right = false;
                var bottom = false;
                var left = false;
                var top = false;

                if (r >= 315 || r < 45)
                    right = true;
                else if (r >= 45 && r < 135)
                    bottom = true;
                else if (r >= 135 && r < 225)
                    left = true;
                else if (r >= 225 && r < 315)
                    top = true;

                // The edge is mirrored for flipped layers before choosing, so the cursor matches
                // the edge that appears under the pointer. For example, at 90 degrees CropTopLeft
                // shows the CropTopRight cursor.
                dragEdge = dragEdge.Flip(this.Width < 0, this.Height < 0);

                if (dragEdge == DragEdge.CropTopLeft)
                {
                    shape.PictureCrop = PictureCrop.CropTopLeft;
                    return StockResources.GetSharedCursor(right
                        ? StockCursors.CropTopLeft
                        : bottom
                            ? StockCursors.CropTopRight
                            : left
                                ? StockCursors.CropBottomRight
                                : StockCursors.CropBottomLeft);
                }

                if (dragEdge == DragEdge.CropTopCenter)
                {
                    shape.PictureCrop = PictureCrop.CropTopCenter;
                    return StockResources.GetSharedCursor(right
                        ? StockCursors.CropTopCenter
                        : bottom
                            ? StockCursors.CropRightMiddle
                            : left
                                ? StockCursors.CropBottomCenter
                                : StockCursors.CropLeftMiddle);
                }

                if (dragEdge == DragEdge.CropTopRight)
                {
                    shape.PictureCrop = PictureCrop.CropTopRight;
                    return StockResources.GetSharedCursor(right
                        ? StockCursors.CropTopRight
                        : bottom
                            ? StockCursors.CropBottomRight
                            : left
                                ? StockCursors.CropBottomLeft
                                : StockCursors.CropTopLeft);
                }

                if (dragEdge == DragEdge.CropRightMiddle)
                {
                    shape.PictureCrop = PictureCrop.CropRightMiddle;
                    return StockResources.GetSharedCursor(right
                        ? StockCursors.CropRightMiddle
                        : bottom
                            ? StockCursors.CropBottomCenter
                            : left
                                ? StockCursors.CropLeftMiddle
                                : StockCursors.CropTopCenter);
                }

                if (dragEdge == DragEdge.CropBottomRight)
                {
                    shape.PictureCrop = PictureCrop.CropBottomRight;
                    return StockResources.GetSharedCursor(right
                        ? StockCursors.CropBottomRight
                        : bottom
                            ? StockCursors.CropBottomLeft
                            : left
                                ? StockCursors.CropTopLeft
                                : StockCursors.CropTopRight);
                }

                if (dragEdge == DragEdge.CropBottomCenter)
                {
                    shape.PictureCrop = PictureCrop.CropBottomCenter;
                    return StockResources.GetSharedCursor(right
                        ? StockCursors.CropBottomCenter
                        : bottom
                            ? StockCursors.CropLeftMiddle
                            : left
                                ? StockCursors.CropTopCenter
                                : StockCursors.CropRightMiddle);
                }

                if (dragEdge == DragEdge.CropBottomLeft)
                {
                    shape.PictureCrop = PictureCrop.CropBottomLeft;
                    return StockResources.GetSharedCursor(right
                        ? StockCursors.CropBottomLeft
                        : bottom
                            ? StockCursors.CropTopLeft
                            : left
                                ? StockCursors.CropTopRight
                                : StockCursors.CropBottomRight);
                }

                if (dragEdge == DragEdge.CropLeftMiddle)
                {
                    shape.PictureCrop = PictureCrop.CropLeftMiddle;
                    return StockResources.GetSharedCursor(right
                        ? StockCursors.CropLeftMiddle
                        : bottom
                            ? StockCursors.CropTopCenter
                            : left
                                ? StockCursors.CropRightMiddle
                                : StockCursors.CropBottomCenter);
                }
            }

        return c;
    }

    /// <summary>
    /// Moves, and drags outside crop mode, use the base outline. During a crop resize only a plain
    /// rectangle is drawn, and nothing is drawn in print preview.
    /// </summary>
    protected override void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e)
    {
        // Paint the outlines of the boxes we are dragging
        if (!(this.Shape as IPictureShape).Cropping || this.DragEdge == DragEdge.Move)
        {
            // Clipping is too slow
            base.PaintDrag(graphics, metaFile, destRect, srcRect, e);
            return;
        }

        if (!e.Contains((PaintState.PrintPreview)))
        {
            var g = graphics;
            var gs = g.Save();
            try
            {
                // The bounds' corners are mapped through the current transform with the rotation
                // removed. The transform is then reset to the identity, plus a rotation about the
                // mapped rectangle's centre when rotated, so the outline is drawn in device space.
                using (var m = g.Transform)
                {
                    var angle = e.Angle;
                    if (e.Rotated)
                        m.RotateAt(-angle, RotationPt(RotationStyle.Center, e.Bounds));
                    var rect = ImagingHelper.NormalizeRectangle(e.Bounds);

                    var pts = new PointF[] { rect.Location, new PointF(rect.Right, rect.Bottom) };
                    m.TransformPoints(pts);
                    rect = RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y);
                    g.Transform = m;
                    m.Reset();
                    if (e.Rotated)
                        m.RotateAt(angle, RotationPt(RotationStyle.Center, rect));

                    g.Transform = m;
                    g.SmoothingMode = SmoothingMode.None;

                    using (
                        var p =
                            new Pen(
                                Color.FromArgb(77, 115, 153)))
                    {
                        g.DrawRectangle(p, rect.Left, rect.Top, rect.Width, rect.Height);
                    }
                }
            }
            finally
            {
                g.Restore(gs);
            }
        }
    }

    /// <summary>
    /// Returns the base DrawDrag value unchanged.
    /// </summary>
    public bool ParentRotationIncludedInAngle
    {
        get
        {
            return base.DrawDrag;
        }
    }

    #endregion

    #region Drawing Support
    /// <summary>
    /// The zoom button is drawn after the frame so it sits on top of it.
    /// </summary>
    protected override void OnAfterPaintFrame(PaintLayerEventArgs e)
    {
        base.OnAfterPaintFrame(e);
        this.OnPaintZoomButton(e);
    }

    /// <summary>
    /// In cropping mode the frame follows the layer's location instead of the given bounds.
    /// </summary>
    protected override RectangleF GetFrameLocation(RectangleF bounds)
    {
        if (this.Shape is IPictureShape pic && pic.Cropping)
            return Location;
        return bounds;
    }

    /// <summary>
    /// Outside cropping the base handles are drawn. In crop mode a grey rectangle one pixel outside
    /// the bounds is drawn, and, unless a drag is in progress, black L-shaped corner marks 18 long
    /// and 4 thick plus 18 by 4 bars at each side's centre.
    /// </summary>
    protected override void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        var pic = this.Shape as IPictureShape;
        if (!pic.Cropping)
        {
            base.OnPaintHandles(e, bounds, m);
            return;
        }

        var rect = ImagingHelper.NormalizeRectangle(bounds);
        rect.Inflate(1f, 1f);

        var g = e.Graphics;
        var gs = g.Save();
        try
        {

            g.SmoothingMode = SmoothingMode.None;

            using (
                var p =
                    new Pen(
                        Color.FromArgb(
                            190, 190, 190)))
            {
                var r = rect;

                g.DrawRectangle(p, Rectangle.Round(r));
            }

            if (pic.Cropping)
            {
                if (IsDragging || IsDraggingCrop)
                {
                    return;
                }
            }

            using (var p = new GraphicsPath())
            {
                // top right
                p.AddPolygon(
                    [
                        new PointF(rect.Right - 18, rect.Top), new PointF(rect.Right - 18, rect.Top + 4f),
                        new PointF(rect.Right - 4, rect.Top + 4f), new PointF(rect.Right - 4, rect.Top + 18),

                        new PointF(rect.Right, rect.Top + 18), new PointF(rect.Right, rect.Top)
                    ]);

                // bottom left
                p.AddPolygon(
                    [
                        new PointF(rect.Left + 18, rect.Bottom - 4), new PointF(rect.Left + 4, rect.Bottom - 4),
                        new PointF(rect.Left + 4, rect.Bottom - 18), new PointF(rect.Left, rect.Bottom - 18),

                        new PointF(rect.Left, rect.Bottom), new PointF(rect.Left + 18, rect.Bottom)
                    ]);

                // top left
                p.AddPolygon(
                    [
                        new PointF(rect.Left + 18, rect.Top), new PointF(rect.Left, rect.Top),
                        new PointF(rect.Left, rect.Top + 18), new PointF(rect.Left + 4f, rect.Top + 18),

                        new PointF(rect.Left + 4, rect.Top + 4f), new PointF(rect.Left + 18, rect.Top + 4f)
                    ]);

                // bottom right
                p.AddPolygon(
                    [
                        new PointF(rect.Right, rect.Bottom - 18), new PointF(rect.Right - 4f, rect.Bottom - 18),
                        new PointF(rect.Right - 4, rect.Bottom - 4), new PointF(rect.Right - 18, rect.Bottom - 4),

                        new PointF(rect.Right - 18, rect.Bottom), new PointF(rect.Right, rect.Bottom)
                    ]);

                var centerx = rect.Left + rect.Width / 2;
                var centery = rect.Top + rect.Height / 2;


                p.AddPolygon(
                    [
                        new PointF(centerx + 9, rect.Top), new PointF(centerx - 9, rect.Top),
                        new PointF(centerx - 9, rect.Top + 4), new PointF(centerx + 9, rect.Top + 4)
                    ]);

                p.AddPolygon(
                [
                    new PointF(centerx + 9, rect.Bottom), new PointF(centerx - 9, rect.Bottom),
                    new PointF(centerx - 9, rect.Bottom - 4), new PointF(centerx + 9, rect.Bottom - 4)
                ]);

                p.AddPolygon(
                [
                    new PointF(rect.Left, centery - 9), new PointF(rect.Left, centery + 9),
                    new PointF(rect.Left + 4, centery + 9), new PointF(rect.Left + 4, centery - 9)
                ]);

                p.AddPolygon(
                [
                    new PointF(rect.Right, centery - 9), new PointF(rect.Right, centery + 9),
                    new PointF(rect.Right - 4, centery + 9), new PointF(rect.Right - 4, centery - 9)
                ]);

                g.FillPath(Brushes.Black, p);
                g.DrawPath(Pens.White, p);
            }
        }
        finally
        {
            g.Restore(gs);
        }
    }

    /// <summary>
    /// Even when the base says no, a change in the context's scale since the last call forces one
    /// repaint. Describe-picture and print-preview passes neither force a repaint nor update the
    /// stored scale.
    /// </summary>
    protected override bool ShouldPaint(PaintLayerEventArgs e)
    {
        var should = base.ShouldPaint(e);
        if (!should)
        {
            if (!(e.Contains(PaintState.DescribePicture) || e.Contains(PaintState.PrintPreview)))
            {
                var scale = e.ImageContext.Scale;
                should = !(this.lastscale == scale);
                this.lastscale = scale;
            }
        }

        return should;
    }

    /// <summary>
    /// A shape without an asset gets the missing-image placeholder before the base paint.
    /// </summary>
    protected override void OnPaintUnscaledCore(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        var s = Shape;
        if (s is not null && !s.HasAsset)
            PaintMissingAsset(e, bounds, Zaldaren.Resources.Properties.Resources.MissingImageAsset);
        base.OnPaintUnscaledCore(e, bounds, m);
    }

    /// <summary>
    /// Clips first, paints nothing for a shape without an asset, and uses the masked IPP path only
    /// when IppIsSupported agrees and the shape has no renderer.
    /// </summary>
    protected override void OnPaintShapeLayer(PaintLayerEventArgs e)
    {
        this.ClipGraphics(e, false);

        var shape = this.Shape;
        if (shape is not null && !shape.HasAsset)
            return;

        if (PictureLayer.IppIsSupported(this.Shape, e) && this.Shape.Renderer is null)
            this.PaintWithMask(e);
        else
            base.OnPaintShapeLayer(e);
    }

    /// <summary>
    /// A pass with both DescribePicture and Print also paints the content here, after the base
    /// layer.
    /// </summary>
    protected override void InternalPaintLayer(PaintLayerEventArgs e)
    {
        base.InternalPaintLayer(e);

        if (e.Contains(PaintState.DescribePicture) && e.Contains(PaintState.Print))
        {
            // NB: if it contains both then it means we are requesting an
            //     image serializer path
            this.OnPaintContent(e);
        }
    }

    /// <summary>
    /// The image is painted only when there is no renderer or the renderer's path has empty bounds,
    /// so a rendered shape is not drawn twice.
    /// </summary>
    protected override void OnPaintContent(PaintLayerEventArgs e)
    {
        base.OnPaintContent(e);

        if (e.Contains(PaintState.PaintImage) ||
            (
                e.Contains(PaintState.DescribePicture)
            && e.Contains(PaintState.Print)
        )
        )
        {
            var renders = false;
            if (this.Renderer is not null)
            {
                using (var path = this.GetPath())
                {
                    var b = path.GetBounds();
                    if (!b.Size.IsEmpty)
                        renders = true;
                }
            }

            if (!renders)
                this.OnPaintImage(e, e.Bounds, false);
        }
    }

    /// <summary>
    /// Always builds the path for the editing context shape, whatever argument is passed.
    /// </summary>
    internal protected override GraphicsPath GetPath(IShape desiredShape = null)
    {
        return base.GetPath(this.Shape.EditingContextShape());
    }

    /// <summary>
    /// In crop mode the frame covers the whole image, not just the cropped part. For example, a
    /// 100-wide crop shown in 200-wide bounds gives scaleX 2, a crop left of 50 moves the frame
    /// back by 100, and 400-unit ImageBounds make it 800 wide. A mirrored layer measures the crop
    /// from the right or bottom.
    /// </summary>
    protected override RectangleF GetFrameBounds(RectangleF bounds)
    {
        if (this.Shape is IPictureShape shape && shape.Cropping)
        {
            var b = shape.CropRectangle;
            var scaleX = bounds.Width / b.Width;
            var scaleY = bounds.Height / b.Height;

            var imageBounds = shape.ImageBounds;
            var r = bounds;
            var cropMagnitudeX = this.Width > 0 ? b.Left : imageBounds.Width - b.Right;
            var cropMagnitudeY = this.Height > 0 ? b.Top : imageBounds.Height - b.Bottom;

            r.Offset(-cropMagnitudeX * scaleX, -cropMagnitudeY * scaleY);

            r.Width = imageBounds.Width * scaleX;
            r.Height = imageBounds.Height * scaleY;

            return r;
        }

        return base.GetFrameBounds(bounds);
    }

    /// <summary>
    /// Only a change of size clears the cache; a pure move keeps it.
    /// </summary>
    protected override void OnResizing(ResizingEventArgs e)
    {
        base.OnResizing(e);
        if (e.OldLocation.Size != e.NewLocation.Size)
            this.ClearCache();
    }

    /// <summary>
    /// The base appearance is painted unless drawing as a shape without the button down. In that
    /// case only the line is drawn, and only when the picture itself is not set to draw as a shape.
    /// </summary>
    protected override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        if (!e.Contains(PaintState.DrawAsShape) || e.Contains(PaintState.ButtonDown))
            base.OnPaintAppearance(e);
        else
        {
            var pic = this.Shape as IPictureShape;
            // NB: Draw appearance for a picture when DrawAsShape is true
            if (!pic.DrawAsShape)
            {
                const AppearanceDrawState selectedformatmask = AppearanceDrawState.Line;
                this.Shape.Appearance.Paint(e, e.Graphics, e.Bounds, e.Angle, selectedformatmask);
            }
        }
    }

    /// <summary>
    /// Extends the render area downward by zoomheight so the zoom button below the picture is
    /// included.
    /// </summary>
    protected override RectangleF AdjustRenderRectangle(RectangleF location)
    {
        location = base.AdjustRenderRectangle(location);
        location.Height += this.zoomheight;
        return location;
    }

    #region Companions

    /// <summary>
    /// Makes the protected ShrinkToFit override callable within the assembly.
    /// </summary>
    internal RectangleF GetShrinkToFit(RectangleF target, RectangleF source)
    {
        return ShrinkToFit(target, source);
    }

    #endregion

    /// <summary>
    /// When a bits buffer and TransformPoint are both present, the item bounds move by however far
    /// the transform shifts their centre. A supplied mask is cloned and translated by the same
    /// amount, leaving the caller's path unchanged.
    /// </summary>
    internal void PaintWithMask(PaintLayerEventArgs e, GraphicsPath maskPath = null)
    {
        RectangleF itemBounds = e.Bounds;
        if (e.Bits is not null && e.TransformPoint is not null)
        {
            PointF original = itemBounds.Center();
            PointF transformed = e.TransformPoint(original);
            float xshift = transformed.X - original.X;
            float yshift = transformed.Y - original.Y;
            itemBounds.Offset(xshift, yshift);
            if (maskPath is not null)
            {
                using (var clone = (GraphicsPath)maskPath.Clone())
                {
                    using (var m = new Matrix(1, 0, 0, 1, xshift, yshift))
                    {
                        clone.Transform(m);
                        PaintWithMask(e, itemBounds, clone);
                        return;
                    }
                }
            }
        }

        PaintWithMask(e, itemBounds, maskPath);
    }

    /// <summary>
    /// Under the shape lock, fetches the bitmap primitive and paints it with
    /// IppPictureLayerPainter. The rectangle it returns becomes sourcecroprect for crop dragging.
    /// Nothing is painted when there is no picture or no bitmap.
    /// </summary>
    private void PaintWithMask(PaintLayerEventArgs e, RectangleF itemBounds, GraphicsPath maskPath)
    {
        var context = e.ImageContext;
        var appearance = this.Shape.GetAppearanceFromPaintState(e.PaintState);
        var state = e.Tag as MetafileState;
        if (state is not null)
            appearance = state.Appearance;
        var shape = this.Shape as IPictureShape;
        lock (((ICollectionItem)this.Shape).SyncRoot)
        {
            if (shape is null)
                return;
            using (var container = shape?.GetBitmapPrimitive())
            {
                var bitmap = container?.BitmapPrimitive;
                if (bitmap is null)
                    return;
                this.sourcecroprect = new IppPictureLayerPainter(this).Paint(e, itemBounds, maskPath, appearance, shape, bitmap, context);
            }
        }
    }

    /// <summary>
    /// Whether the picture is painted darkened, as hidden: it is hidden from view on the slide and
    /// painted anyway (not for export).
    /// </summary>
    internal bool PaintAsHidden(PaintLayerEventArgs e) => Shape is { Hidden: true } && !e.Contains(PaintState.Export);

    /// <summary>
    /// How far, in item units, the frame's bottom-left corner lies below the frame's bottom edge
    /// once the frame is turned by the angle (degrees) about its centre; negative when it lies
    /// above. At 0 it is 0; at 180 the corner is at the top, a frame's height above.
    /// </summary>
    internal int GetReflectionOffset(float angle)
    {
        var frame = Location.NormalizeRectangle();
        var radians = angle * Math.PI / 180;
        // For a 100x50 frame at 90 degrees, the sine is 1 and the cosine 0, so cornerY is -50 and
        // the result is -50 - 25 = -75.
        var cornerY = (-frame.Width / 2 * Math.Sin(radians)) + (frame.Height / 2 * Math.Cos(radians));
        return (int)Math.Round(cornerY - (frame.Height / 2));
    }

    /// <summary>
    /// Forces the dissolve blend to be rebuilt on the next paint.
    /// </summary>
    internal void ClearBlendImage()
    {
        if (this.blendimage is not null)
        {
            this.blendimage.Dispose();
            this.blendimage = null;
        }
    }

    /// <summary>
    /// Places the zoom icon 11 units in from the corner that is top-left on screen after turning:
    /// top-left up to 45 degrees, bottom-left to 135, bottom-right to 225, top-right to 315. That
    /// point is rotated about the bounds' centre unless shouldTransform is false. For example, a
    /// 22x22 icon at angle 0 lands at bounds.Left + 11, bounds.Top + 11.
    /// </summary>
    internal virtual RectangleF GetZoomRect(Image zoomImage, RectangleF bounds, float angle, bool shouldTransform = true)
    {
        PointF rorigin;
        // around the origin (11,11) then the bounds.Location
        if (angle <= 45 || angle > 315)
        {
            rorigin = new PointF(11 + zoomImage.Width / 2, 11 + zoomImage.Height / 2);
        }
        else if (angle <= 135)
        {
            rorigin = new PointF(11 + zoomImage.Width / 2, bounds.Height - 11 - zoomImage.Height / 2);
        }
        else if (angle <= 225)
        {
            rorigin = new PointF(bounds.Width - 11 - zoomImage.Width / 2, bounds.Height - 11 - zoomImage.Height / 2);
        }
        else if (angle <= 315)
        {
            rorigin = new PointF(bounds.Width - 11 - zoomImage.Width / 2, 11 + zoomImage.Height / 2);
        }
        else
        {
            rorigin = new PointF(11 + zoomImage.Width / 2, bounds.Height - 11 - zoomImage.Height / 2);
        }

        var rotationCenter = new PointF(bounds.Width / 2f, bounds.Height / 2f);
        var rrotated = shouldTransform ? ImagingHelper.RotatePoint(rorigin, rotationCenter, angle) : rorigin;
        return new RectangleF(bounds.Left + rrotated.X - zoomImage.Width / 2,
            bounds.Top + rrotated.Y - zoomImage.Height / 2, zoomImage.Width, zoomImage.Height);
    }

    /// <summary>
    /// Skipped for black handle states. When zoom is on and the pass is neither describing nor
    /// scaled out, the icon is drawn with the shape's rotation removed and zoomheight is recorded;
    /// when zoom is off, zoomheight is reset to 0.
    /// </summary>
    protected virtual void OnPaintZoomButton(PaintLayerEventArgs e)
    {
        if (e.DrawHandleState == DrawHandleState.Black)
            return;

        var shape = this.Shape as IPictureShape;
        if (shape.Zoom)
        {
            if (!e.Contains(PaintState.DescribePicture) && !e.Contains(PaintState.ScaledOut))
            {

                var g = e.Graphics;
                var gs = g.Save();
                try
                {
                    var bounds = ImagingHelper.NormalizeRectangle(e.Bounds);

                    var zoomImage =
                        Zaldaren.Design.Properties.Resources.PictureZoom;
                    if (!FloatingPointHelper.Equal(e.Angle, 0d, 1e-05))
                        using (var m = e.Graphics.Transform)
                        {
                            m.RotateAt(-e.Angle, ImagingHelper.CenterPt(bounds));
                            e.Graphics.Transform = m;
                        }

                    bounds = GetZoomRect(zoomImage, bounds, e.Angle);
                    if (e.Contains(PaintState.DescribePicture))
                        e.Graphics.DrawImage(zoomImage, bounds,
                            new RectangleF(0, 0, zoomImage.Width, zoomImage.Height), GraphicsUnit.Pixel);
                    else
                        e.Graphics.DrawImageUnmanaged(zoomImage, bounds,
                            new RectangleF(0, 0, zoomImage.Width, zoomImage.Height), null);
                    this.zoomheight = zoomImage.Height / 2f;
                }
                finally
                {
                    e.Graphics.Restore(gs);
                }
            }
        }
        else
            this.zoomheight = 0;
    }

    #endregion
    #endregion

    #region Private Methods
    /// <summary>
    /// Read-only picture settings over an overriding appearance: opacity comes from the shape and
    /// every other value from the appearance's PictureFill. Each setter and mutating method throws
    /// NotSupportedException.
    /// </summary>
    private sealed class PictureFormat : IPictureFormat
    {
        private readonly IAppearance _appearance;
        private readonly IShape _shape;
        private IPictureFormat DefaultFormat => this._appearance.PictureFill;

        public PictureFormat(IShape shape, IAppearance appearance)
        {
            this._shape = shape;
            this._appearance = appearance;
        }
        
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            throw new NotSupportedException();
        }
        
        public IHistoryState Save()
        {
            throw new NotSupportedException();
        }
        
        public void Restore(IHistoryState state)
        {
            throw new NotSupportedException();
        }

        float IPictureFormat.Opacity { get { return _shape.Opacity; } set { throw new NotSupportedException(); } }
        PictureContrast IPictureFormat.Contrast { get { return this.DefaultFormat.Contrast; } set { throw new NotSupportedException(); } }
        float IPictureFormat.ContrastLevel { get { return this.DefaultFormat.ContrastLevel; } set { throw new NotSupportedException(); } }
        PictureBrightness IPictureFormat.Brightness { get { return this.DefaultFormat.Brightness; } set { throw new NotSupportedException(); } }
        float IPictureFormat.BrightnessLevel { get { return this.DefaultFormat.BrightnessLevel; } set { throw new NotSupportedException(); } }
        PictureRecolor IPictureFormat.Recolor { get { return this.DefaultFormat.Recolor; } set { throw new NotSupportedException(); } }
        ThemeColor IPictureFormat.RecolorVariation { get { return this.DefaultFormat.RecolorVariation; } set { throw new NotSupportedException(); } }
        PictureRecolorType IPictureFormat.RecolorType { get { return this.DefaultFormat.RecolorType; } }
        BlendMode IPictureFormat.BlendMode { get { return this.DefaultFormat.BlendMode; } set { throw new NotSupportedException(); } }
        ThemeColor IPictureFormat.BlendColor { get { return this.DefaultFormat.BlendColor; } set { throw new NotSupportedException(); } }
        
        void IPictureFormat.Reset()
        {
            throw new NotSupportedException();
        }
    }
    #endregion

    #region Static methods

    /// <summary>
    /// Decides whether the IPP painter can draw this shape, and the order of checks matters. A
    /// missing bits buffer or NoBitmapBorrow fails at once. Scaled-out passes and cropping pictures
    /// succeed before any appearance check. After that, non-solid rendered fills and unsupported
    /// effect combinations fail.
    /// </summary>
    public static bool IppIsSupported(IShape shape, PaintLayerEventArgs e)
    {
        var appearance = shape.GetAppearanceFromPaintState(e.PaintState);
        var state = e.Tag as MetafileState;
        if (state is not null)
            appearance = state.Appearance;
        var shape2 = shape as IPictureShape;

        // NB: unmanaged bitmap conversion must be set up
        if( e.Bits is null)
            return false;

        if ((((long)e.PaintState & (long)PaintState.NoBitmapBorrow) != 0L))
            return false;
        if (e.Contains(PaintState.ScaledOut))
            return true;
        // cropped pictures
        if (shape2.Cropping)
            return true;
        // This should be the only check when dealing with placeholders
        if (appearance.FillType != FillType.Solid && shape.Renderer is not null)
            return false;

        // Catch all shapes that we do not support during screen drawing
        // reflections don't show on all shapes so it's hard to check
        if (appearance.Shadow.Visible)
            if (appearance.HasFormat3D || (appearance.LineType != LineType.Solid) || appearance.Shadow.Inner ||
                appearance.Shadow.Perspective)
                return false;
        if (appearance.ReflectionType != ReflectionType.Tight)
            if (appearance.HasFormat3D || (appearance.LineType != LineType.Solid) || shape.HasRotatedParent)
                return false;
        if (appearance.SoftEdgeType != SoftEdgeType.None)
            if (appearance.HasFormat3D || (appearance.LineType != LineType.Solid))
                return false;
        if (appearance.GlowType != GlowType.None)
            if (appearance.HasFormat3D || (appearance.LineType != LineType.Solid))
                return false;
        // Pictures inside any parent other than a group fail, as do bitmap-only and
        // thumbnail-animation passes.
        if (shape2.Parent is not null && (shape2.Parent is not IGroup))
            return false;
        if ((((long)e.PaintState & (long)PaintState.PaintAsBitmap) != 0L))
            return false;

        if (e.PaintState.HasFlag(PaintState.DrawForThumbnailAnimation))
            return false;

        // Positive brightness, negative contrast, or a dark or light recolor fail only when the
        // picture also has transparency.
        if (shape2.BrightnessLevel > 0 || shape2.ContrastLevel < 0 ||
            shape2.Recolor != PictureRecolor.None && PictureRecolorAttribute.GetPictureRecolor(shape2.Recolor)?.Type is PictureRecolorType.Dark or PictureRecolorType.Light)
        {
            if (shape2.HasTransparency)
                return false;
        }

        return true;
    }
    #endregion
}
