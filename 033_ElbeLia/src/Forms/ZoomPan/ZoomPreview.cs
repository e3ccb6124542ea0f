/*
 * A panel that holds a slide image, the slide's source size, an output rectangle and a link back
 * to its ZoomPanControl, and repaints when the image changes; it is kept out of the designer
 * toolbox.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.ZoomPan;

[ToolboxItem(false)]
public sealed class ZoomPreview : PanelEx
{
    System.Drawing.Image slideimage;

    public System.Drawing.Image SlideImage
    {
        get => slideimage;
        set
        {
            // Reference comparison: assigning the same image again does not repaint, while any
            // different image, including null, triggers Invalidate.
            if (slideimage != value)
            {
                slideimage = value;
                Invalidate();
            }
        }
    }

    /// <summary>
    /// Size of the slide the image was taken from; stored as given and not checked.
    /// </summary>
    public System.Drawing.Size SourceSize { get; set; }

    public System.Drawing.RectangleF OutputLocation
    {
        get => outputlocation;
        set => outputlocation = value;
    }

    /// <summary>
    /// Owning zoom pan control; set from outside and not null-checked here.
    /// </summary>
    public ZoomPanControl ParentZoomPan { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
    }


    System.Drawing.Size GrowToFit(System.Drawing.Size bounds, System.Drawing.Size size)
    {
        if (size.Width > bounds.Width || size.Height > bounds.Height)
        {
            return size;
        }
        float ratio = (float)size.Width / size.Height;
        System.Drawing.Size newsize = size;
        if (size.Width < bounds.Width)
        {
            newsize.Width = bounds.Width;
            newsize.Height = (int)(newsize.Width / ratio);
        }
        return newsize;
    }

    /// <summary>
    /// Backing field for OutputLocation, which defaults to a 300 by 200 rectangle at the origin
    /// until it is set.
    /// </summary>
    System.Drawing.RectangleF outputlocation = new System.Drawing.RectangleF(0, 0, 300, 200);

    System.Drawing.Image CropImage(System.Drawing.Image source, int width, int height, int x, int y)
    {
        if (width < 1)
        {
            width = 1;
        }
        if (height < 1)
        {
            height = 1;
        }
        System.Drawing.Bitmap dest = new System.Drawing.Bitmap(width, height);
        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(dest))
        {
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphics.DrawImage(source, new System.Drawing.Rectangle(0, 0, width, height), x, y, width, height, System.Drawing.GraphicsUnit.Pixel);
        }
        return dest;
    }
}
