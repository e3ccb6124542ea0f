/*
 * Draws one gallery tile for a recording: its thumbnail, or a blank square when there is none,
 * with the name centred in a strip beneath and a check mark when the project uses the recording.
 * The tile has the fixed 240 by 120 CoreSize. DrawForeground takes 20 pixels off the bottom for
 * the name and insets the rest by 10 pixels for the picture. The Image getter wraps the
 * recording's thumbnail on first read and keeps that wrapper, and Dispose releases it. Selecting
 * the tile tells the popup before the base handling runs.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Shapes;

namespace ElbeLia.Ribbon.Popups;

public sealed class RecordingsGalleryButton : RibbonGalleryButton<RecordingPopupData>
{
    private readonly IGalleryEvents<RecordingsGalleryButton> popup;
    private string recordingName;
    private SuperToolTip? tooltip;
    /// <summary>
    /// Created lazily by the Image getter and owned by this button; Dispose releases it and sets it
    /// back to null.
    /// </summary>
    private ImageWrapper? imageWrapper;

    public RecordingsGalleryButton(IGalleryEvents<RecordingsGalleryButton> popup, ICommand command, RecordingPopupData item) : base(command, item)
    {
        this.popup = popup;
        InitializeComponent();
        Text = item.Recording.Name;
        TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ContentOverlapsText;
        TextSpace = 50;
        recordingName = item.Recording.Name;
    }

    public override SuperToolTip? ToolTip 
    { 
        // Built on first read from the Text at that moment, and later reads return the same
        // tooltip; the setter discards any value.
        get => tooltip ??= new SuperToolTip(Properties.Resources.InsertRecording, Text);
        set { }
    }
    
    private void InitializeComponent()
    {
        ShowText = true;
    }

    protected override System.Drawing.Size MeasureCore(RenderingContext context)
    {
        return CoreSize;
    }

    /// <summary>
    /// ScreenRecorder2GalleryButton.MeasureCore returns this too, so both galleries use tiles of
    /// the same size.
    /// </summary>
    public static System.Drawing.Size CoreSize => new(240, 120);

    protected override System.Drawing.Size MeasureContent()
    {
        var area = new System.Drawing.Size(93, 150);
        // Only the size of the rectangle the recording computes for a 93 by 150 area is used; its
        // position is dropped.
        return Item.Recording.CalcRecordingLocationToFitArea(area).Size;
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        popup?.NotifyItemSelected(this);
        return base.OnSelected(e);
    }

    protected override void DrawForeground(RenderingContext context)
    {
        var g = context.Graphics;
        var bounds = Bounds;
        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
        // With the 240 by 120 CoreSize this leaves 240 by 100 for the picture, and the 10-pixel
        // inset below makes the picture area 220 by 80.
        bounds.Height -= 20;
        var thumbnailBounds = bounds;
        thumbnailBounds.Inflate(-10, -10);

        // Starts as a square whose side is the picture area's height, fitted into that area. It is
        // the placeholder when there is no image and is replaced by the image's fitted rectangle
        // otherwise. The check mark below is centred vertically on it.
        var r = DrawingHelper.ShrinkRectangleToFit(
            thumbnailBounds, new Rectangle(0, 0, thumbnailBounds.Height, thumbnailBounds.Height));
        var thumbnail = Image;
        if (thumbnail != null)
        {
            r = DrawingHelper.ShrinkImageToFit(
                thumbnailBounds, new Rectangle(0, 0, thumbnail.Width, thumbnail.Height), thumbnail);
            ImagingHelper.DrawDropShadow(g, r);
            g.DrawImage(thumbnail, r);
        }
        else
        {
            ImagingHelper.DrawDropShadow(g, r);
            g.FillRectangle(System.Drawing.Brushes.WhiteSmoke, r);
        }

        // The name strip runs from 22 to 2 pixels above the tile's full bottom, because bounds was
        // already shortened by 20.
        var textArea = new Rectangle(bounds.Left, bounds.Bottom - 2, bounds.Width, 20);
        using var format = new StringFormat
        {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter,
            FormatFlags = StringFormatFlags.NoWrap
        };

        var inUse = Item.Recording.UsedByProject;
        var text = Text;
        g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        g.DrawString(text, Font, System.Drawing.Brushes.Black, textArea, format);

        if (inUse)
        {
            using var inUseIcon = StockResources.GetImage(StockImages.Check);
            // 16 pixels in from the tile's left edge, centred vertically on the drawn thumbnail or placeholder.
            var iconBounds = new RectangleF(bounds.Left + 16f, r.Top + (r.Height - inUseIcon.Height) / 2, inUseIcon.Width, inUseIcon.Height);
            g.DrawImage(inUseIcon, iconBounds);
        }
    }

    private IMouseCursorShape? Mouse => exFormatterContext.Cursor;

    protected override void Dispose(bool disposing)
    {
        if (disposing && imageWrapper != null)
        {
            imageWrapper.Dispose();
            imageWrapper = null;
        }

        base.Dispose(disposing);
    }

    public override System.Drawing.Image? Image
    {
        get
        {
            // The wrapper is built once, and later reads reuse it without looking at
            // Recording.Thumbnail again. The thumbnail must be an ImageWrapper for the cast to
            // succeed.
            if (Item?.Recording?.Thumbnail != null && imageWrapper == null)
                imageWrapper = new BitmapWrapper((ImageWrapper)Item.Recording.Thumbnail);

            if (imageWrapper == null)
                return null;

            return (System.Drawing.Image)imageWrapper;
        }
        set { }
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        // The base draws with bicubic interpolation, and the earlier mode is then restored for
        // later drawing with the same Graphics.
        var oldInterpolationMode = context.Graphics.InterpolationMode;
        context.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        base.DrawContent(context, state);
        context.Graphics.InterpolationMode = oldInterpolationMode;
    }
}
