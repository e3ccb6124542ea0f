/*
 * Draws the slide thumbnail that the zoom rectangle is edited on, and relays input to it.
 * Coordinates are converted with GetRatio, the thumbnail pixels per slide unit, and ImageRect, the
 * centred image. Painting lays down a gradient background, the image (grayed when disabled), the
 * slide's other zoom pans as faint outlines, and finally the ZoomRect. Mouse events go to the
 * ZoomRect, a click without movement also hit-tests the faint outlines, and arrow keys nudge or
 * resize the zoom location. Both mouse and keyboard changes are written to
 * ParentZoomPan.SlideZoomLocation and reported through OnZoomRectMoved.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Slides;
using ElbeLia.Timeline.Model;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.ZoomPan;

[ToolboxItem(false)]
public sealed class ZoomThumb : PanelEx
{
    /// <summary>
    /// Owning ZoomPanControl, which supplies the slide, source size, aspect ratio and zoom
    /// location; most members dereference it without a null check, so it must be set before an
    /// image is painted or input arrives.
    /// </summary>
    ZoomPanControl parent;
    readonly ZoomRect zoomrect;
    SlideThumbnail slideimage;
    bool isenabled;
    /// <summary>
    /// Outlines drawn in the last paint, rebuilt by PaintOtherZoomRects and hit-tested on click.
    /// </summary>
    readonly List<OtherZoomRect> otherzoomrects = new List<OtherZoomRect>();
    /// <summary>
    /// Press location, compared on mouse up to tell a click from a drag.
    /// </summary>
    System.Drawing.Point mousedownpoint = System.Drawing.Point.Empty;

    public ZoomThumb() : base()
    {
        zoomrect = new ZoomRect(this);
    }

    public ZoomPanControl ParentZoomPan
    {
        get => parent;
        set => parent = value;
    }

    public System.Drawing.SizeF GetProperAspectSize(System.Drawing.SizeF trySize, bool priorityWidth)
    {
        // Without an owner, returns an empty size instead of dereferencing null.
        if (parent == null)
        {
            return System.Drawing.SizeF.Empty;
        }
        return parent.GetProperAspectSize(trySize, priorityWidth);
    }

    public SlideThumbnail SlideImage
    {
        get => slideimage;
        set
        {
            // The thumb owns its thumbnail: the previous one is disposed when it is replaced.
            if (slideimage != value)
            {
                if (slideimage != null)
                {
                    slideimage.Dispose();
                    slideimage = null;
                }
                slideimage = value;
                // An image taller than the control is scaled down to fit Bounds and rewrapped as a
                // new SlideThumbnail with the same slide and preferred size, and the passed-in one
                // is disposed, so callers should not use it after assigning. If the fitted size is
                // zero, the original is kept unscaled.
                if (slideimage != null && value.Height > Height)
                {
                    // reduce the size of this bitmap to fit the control
                    System.Drawing.Rectangle destRect = DrawingHelper.ShrinkRectangleToFit(Bounds, new System.Drawing.Rectangle(0, 0, value.Width, value.Height));
                    int width = destRect.Width;
                    int height = destRect.Height;
                    if (width > 0 && height > 0)
                    {
                        System.Drawing.Bitmap destImage = new System.Drawing.Bitmap(destRect.Width, destRect.Height);

                        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(destImage))
                        {
                            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                            graphics.DrawImage(value.Image, 0, 0, destImage.Width, destImage.Height);
                        }
                        slideimage = new SlideThumbnail(value.Slide, destImage, value.PreferredSize);
                        value.Dispose();
                    }
                }
                Invalidate();
            }
        }
    }

    public System.Drawing.RectangleF ImageRect
    {
        get
        {
            if (SlideImage != null)
            {
                // Centres the image in the control; for example, a 300 by 200 control with a 240
                // by 136 image gives (30, 32, 240, 136). The result is empty when there is no
                // image.
                var x = (Width - SlideImage.Width) / 2;
                var y = (Height - SlideImage.Height) / 2;
                return new System.Drawing.RectangleF(x, y, slideimage.Width, slideimage.Height);
            }
            return System.Drawing.RectangleF.Empty;
        }
    }

    public bool IsEnabled
    {
        get => isenabled;
        set
        {
            // Repaints on every set, even when the value is unchanged, since the image tint,
            // outline colours and which zoom pans are drawn faint all depend on it.
            isenabled = value;
            Invalidate();
        }
    }

    IStorylineZoomPanSlideBase Slide
    {
        get
        {
            if (ParentZoomPan != null)
            {
                return ParentZoomPan.Slide;
            }
            return null;
        }
    }

    public System.Drawing.SizeF SourceSize => ParentZoomPan.SourceSize;

    public System.Drawing.SizeF OutputSize => ParentZoomPan.OutputSize;

    public float GetRatio()
    {
        // Thumbnail pixels per slide unit: a 240 pixel wide image of a 960 wide slide gives 0.25.
        // With no image, ImageRect is empty and the result is 0.
        return ImageRect.Width / (float)SourceSize.Width;
    }

    void PaintOtherZoomRects(System.Drawing.Graphics g)
    {
        IStorylineZoomPanSlideBase slide = Slide;
        // Rebuilt on every paint, so click hit testing always matches what was last drawn.
        otherzoomrects.Clear();
        if (slide != null && (slide.ZoomPan != null))
        {
            IZoomPanTimeLayerContext selectedzoompan = slide.CurrentZoomPan;
            // When disabled, no zoom pan is excluded, so the current one is also drawn faint here.
            if (!IsEnabled)
            {
                selectedzoompan = null;
            }
            foreach (IZoomPanTimeLayerContext zoompan in slide.ZoomPan.TimeLayerContexts)
            {
                if (zoompan != selectedzoompan)
                {
                    // Each outline uses lime at alpha 150 and the same inset rectangle as the main
                    // outline, with a line width of 2.
                    float ratio = GetRatio();
                    using (var p = new System.Drawing.Pen(System.Drawing.Color.FromArgb(150, System.Drawing.Color.Lime)))
                    {
                        var rect = ZoomRect.DrawRectFromZoomBounds(zoompan.ZoomPanBounds.Bounds, ratio, ImageRect, 2);
                        g.DrawRectangle(p, rect);
                        otherzoomrects.Add(new OtherZoomRect(rect, zoompan));
                    }
                }
            }
        }
    }

    void SelectOtherZoomRect(System.Drawing.Point clickLoc)
    {
        // Collects every outline under the click; when several overlap, the one whose centre is
        // nearest the click is chosen and its Select is called.
        var rects = new List<OtherZoomRect>();
        foreach (var rect in otherzoomrects)
        {
            if (rect.Contains(clickLoc))
            {
                rects.Add(rect);
            }
        }
        float minDist = 10000;
        if (rects.Count > 1)
        {
            OtherZoomRect closest = null;
            foreach (OtherZoomRect zoomr in rects)
            {
                float dist = ImagingHelper.Distance(clickLoc, zoomr.Center);
                if (dist < minDist)
                {
                    minDist = dist;
                    closest = zoomr;
                }
            }
            closest.Select();
        }
        else if (rects.Count == 1)
        {
            rects[0].Select();
        }
    }

    /// <summary>
    /// Pairs a drawn outline rectangle with the zoom pan context it stands for.
    /// </summary>
    sealed class OtherZoomRect
    {
        readonly IZoomPanTimeLayerContext context;

        System.Drawing.Rectangle displayrect = System.Drawing.Rectangle.Empty;

        public OtherZoomRect(System.Drawing.Rectangle displayRect, IZoomPanTimeLayerContext context)
        {
            displayrect = displayRect;
            this.context = context;
        }

        internal bool Contains(System.Drawing.Point p)
        {
            return displayrect.Contains(p);
        }

        internal System.Drawing.Point Center => displayrect.CenterPt();

        internal void Select()
        {
        }
    }

    /// <summary>
    /// These three methods relay ZoomRect's notifications to the owning ZoomPanControl.
    /// </summary>
    public void OnZoomRectMoved()
    {
        parent.OnZoomRectMoved();
    }

    public void OnZoomRectMouseDown()
    {
        parent.OnZoomRectMouseDown();
    }

    public void OnZoomRectMouseUp()
    {
        parent.OnZoomRectMouseUp();
    }


    void PaintBG(System.Drawing.Graphics g)
    {
        // A vertical gradient from light to dark gray fills the whole control before the image is
        // drawn.
        var lightcolor = System.Drawing.Color.FromArgb(204, 207, 216);
        var darkcolor = System.Drawing.Color.FromArgb(156, 160, 167);
        var rect = new System.Drawing.Rectangle(0, 0, Width, Height);
        using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, lightcolor, darkcolor, System.Drawing.Drawing2D.LinearGradientMode.Vertical)) // lightergrey, darkgrey
        {
            g.FillRectangle(brush, rect);
        }
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);

        PaintBG(e.Graphics);

        var currentSlideImage = SlideImage;
        if (currentSlideImage != null)
        {
            var g = e.Graphics;
            var imageRect = System.Drawing.Rectangle.Round(ImageRect);
            // When disabled, the image goes through a colour matrix that sets red, green and blue
            // each to 0.3 R + 0.59 G + 0.11 B plus 0.38, giving a lightened gray; when enabled, it
            // is drawn unscaled at the image origin.
            if (!IsEnabled)
            {
                using (var imageAttr = new System.Drawing.Imaging.ImageAttributes())
                {
                    var matrix = new System.Drawing.Imaging.ColorMatrix(
                        [
                            [0.3f, 0.3f, 0.3f, 0.0f, 0.0f],
                            [0.59f, 0.59f, 0.59f, 0.0f, 0.0f],
                            [0.11f, 0.11f, 0.11f, 0.0f, 0.0f],
                            [0.0f, 0.0f, 0.0f, 1.0f, 0.0f],
                            [0.38f, 0.38f, 0.38f, 0.0f, 1.0f]
                        ]
                    );
                    imageAttr.ClearColorKey();
                    imageAttr.SetColorMatrix(matrix);
                    g.DrawImage(currentSlideImage.Image, imageRect, 0, 0, currentSlideImage.Width, currentSlideImage.Height, System.Drawing.GraphicsUnit.Pixel, imageAttr);
                }
            }
            else
            {
                g.DrawImage(currentSlideImage.Image, imageRect.X, imageRect.Y);
            }

            // Outlines are drawn first and the zoom rectangle last, so the editable rectangle sits
            // on top.
            PaintOtherZoomRects(g);
            zoomrect.Paint(g);
        }
    }

    protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseMove(e);

        // The ZoomRect updates the cursor and drags on each move.
        zoomrect.OnMouseMove(e);
    }

    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Focus is taken so ProcessCmdKey receives arrow keys, and the press point is stored for
        // click detection in OnMouseUp.
        zoomrect.OnMouseDown(e);
        Focus();
        mousedownpoint = e.Location;
    }

    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseUp(e);

        // A release at exactly the press point counts as a click and selects an outline; this runs
        // before ZoomRect.OnMouseUp.
        if (e.Location.Equals(mousedownpoint))
        {
            SelectOtherZoomRect(e.Location);
        }

        zoomrect.OnMouseUp(e);
        mousedownpoint = System.Drawing.Point.Empty;
    }

    protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
    {
        // Keys that changed the zoom location are consumed; all others go to the base handler.
        if (NotifyCommandKey(keyData))
        {
            return true;
        }
        else
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    public bool NotifyCommandKey(System.Windows.Forms.Keys keyData)
    {
        // Moves or resizes the zoom location by one slide unit: without Ctrl the arrows move it,
        // and with Ctrl, Up and Left shrink the width while Down and Right grow it. Height is
        // always recomputed from the owner's aspect ratio for the resulting width.
        int moveamt = 1;
        var slideOrig = ParentZoomPan.SlideZoomLocation;
        var slideModified = slideOrig;
        var cmd = keyData;
        // Only Control is stripped, so an arrow combined with Shift or Alt matches no branch.
        bool scale = ((int)cmd & (int)System.Windows.Forms.Keys.Control) != 0;
        cmd &= ~Keys.Control;
        if (cmd == Keys.Up)
        {
            if (scale)
            {
                slideModified.Width -= moveamt;
            }
            else
            {
                slideModified.Y -= moveamt;
            }
        }
        else if (cmd == Keys.Down)
        {
            if (scale)
            {
                slideModified.Width += moveamt;
            }
            else
            {
                slideModified.Y += moveamt;
            }
        }
        else if (cmd == Keys.Left)
        {
            if (scale)
            {
                slideModified.Width -= moveamt;
            }
            else
            {
                slideModified.X -= moveamt;
            }
        }
        else if (cmd == Keys.Right)
        {
            if (scale)
            {
                slideModified.Width += moveamt;
            }
            else
            {
                slideModified.X += moveamt;
            }
        }
        slideModified.Height = parent.GetProperAspectSize(slideModified.Size, true).Height;
        // Returns true only when the rectangle changed, which is what lets unchanged keys fall
        // through in ProcessCmdKey.
        if (slideModified != slideOrig)
        {
            ParentZoomPan.SlideZoomLocation = slideModified;
            Refresh();
            OnZoomRectMoved();
            return true;
        }
        return false;
    }
}
