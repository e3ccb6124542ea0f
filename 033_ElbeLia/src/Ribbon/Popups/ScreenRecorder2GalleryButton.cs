/*
 * Draws one gallery tile for a screen recording asset, at the same fixed size as
 * RecordingsGalleryButton. The tile shows a thumbnail or a 16:9 placeholder, the asset name
 * beneath, and a check mark while any consumer uses the asset. The name, tooltip text and
 * accessible description are worked out once in the constructor from the asset's import date and
 * in-use state. The picture comes from the shared thumbnail cache, which returns null until the
 * first frame has been read and then calls InvalidateDrawing so the tile repaints with it.
 * Selecting the tile tells the popup before the base handling runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using ElbeLia.ScreenRecorder2;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups;

internal sealed class ScreenRecorder2GalleryButton : RibbonGalleryButton<ScreenRecorder2RecordingData>
{
    // reserved for the asset name, matching the classic gallery
    private const int TextAreaHeight = 20;

    private readonly IGalleryEvents<ScreenRecorder2GalleryButton>? popup;
    /// <summary>
    /// One cache shared by every button the context creates; the button only reads from it.
    /// </summary>
    private readonly ScreenRecorder2RecordingThumbnails? thumbnails;
    private readonly string recordingName;
    private readonly string tooltipDescription;
    private SuperToolTip? tooltip;

    internal ScreenRecorder2GalleryButton(
        IGalleryEvents<ScreenRecorder2GalleryButton> popup,
        ICommand command,
        ScreenRecorder2RecordingData item,
        ScreenRecorder2RecordingThumbnails thumbnails) : base(command, item)
    {
        this.popup = popup;
        this.thumbnails = thumbnails;
        // A null asset name becomes an empty string, so Text and the drawn label are never null.
        recordingName = ScreenRecorder2ImportService.AssetName(item.Asset) ?? string.Empty;
        Text = recordingName;
        ShowText = true;
        TextContentRelation = Zaldaren.Ribbon.TextContentRelation.ContentOverlapsText;
        TextSpace = 50;
        // IsInUse is read once here, so the tooltip and accessible description keep the in-use
        // state from construction. DrawForeground checks it again on each paint.
        var details = Details(item.Asset, IsInUse);
        // The name comes first, then each detail on its own line; with both details present the
        // description has three lines.
        tooltipDescription = string.Join(Environment.NewLine, details.Prepend(recordingName));
        // With no details, the accessible description is left as the base sets it.
        if (details.Count > 0)
            AccessibleDescription = string.Join(Environment.NewLine, details);
    }

    public override SuperToolTip? ToolTip
    {
        get { return tooltip ??= new SuperToolTip(Properties.Resources.InsertRecording, tooltipDescription); }
        set { }
    }

    public override Image? Image
    {
        get
        {
            if (Item is not { } data || thumbnails is null)
                return null;

            // Reading Image can start a background read. Until it finishes this returns null and
            // the placeholder is drawn; the cache then calls InvalidateDrawing.
            return thumbnails.Get(data.Asset, InvalidateDrawing);
        }
        set { }
    }

    /// <summary>
    /// The asset counts as in use when it has at least one consumer.
    /// </summary>
    private bool IsInUse => Item.Asset.Consumers.Count > 0;

    private static List<string> Details(IAsset asset, bool inUse)
    {
        var details = new List<string>();

        // The import date is preferred, with the added date as fallback. DateTime.MinValue counts
        // as no date and leaves out the recorded line.
        var imported = asset.DateImported ?? asset.DateAdded;
        if (imported != DateTime.MinValue)
        {
            // The g format gives the general short date and time for the current culture.
            var recorded = imported.ToString("g", CultureInfo.CurrentCulture);
            details.Add(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ScreenRecorder2RecordingRecorded, recorded));
        }

        if (inUse)
            details.Add(Properties.Resources.ScreenRecorder2RecordingInUse);

        return details;
    }

    protected override System.Drawing.Size MeasureCore(RenderingContext context)
    {
        return RecordingsGalleryButton.CoreSize;
    }

    protected override System.Drawing.Size MeasureContent()
    {
        // Matches the 160 by 90 ThumbnailSize at which the cache reads frames.
        return new Size(160, 90);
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
        // As in the classic tile, 240 by 120 becomes 240 by 100, then a 220 by 80 picture area
        // after the 10-pixel inset.
        bounds.Height -= TextAreaHeight;
        var thumbnailBounds = bounds;
        thumbnailBounds.Inflate(-10, -10);

        g.InterpolationMode = InterpolationMode.HighQualityBicubic;

        if (Image is { } thumbnail)
        {
            var r = DrawingHelper.ShrinkImageToFit(
                thumbnailBounds, new Rectangle(0, 0, thumbnail.Width, thumbnail.Height), thumbnail);
            ImagingHelper.DrawDropShadow(g, r);
            g.DrawImage(thumbnail, r);
        }
        else
        {
            // a 16:9 frame while the thumbnail decodes
            var r = DrawingHelper.ShrinkRectangleToFit(thumbnailBounds, new Rectangle(0, 0, 16, 9));
            ImagingHelper.DrawDropShadow(g, r);
            g.FillRectangle(System.Drawing.Brushes.WhiteSmoke, r);
        }

        // TextAreaHeight sets both the space taken off the bounds and the strip's height, so
        // changing it moves both together.
        var textArea = new Rectangle(bounds.Left, bounds.Bottom - 2, bounds.Width, TextAreaHeight);
        using var format = new StringFormat
        {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter,
            FormatFlags = StringFormatFlags.NoWrap
        };

        g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        g.DrawString(recordingName, Font, System.Drawing.Brushes.Black, textArea, format);

        if (IsInUse)
        {
            using var inUseIcon = StockResources.GetImage(StockImages.Check);
            // X is 16 in the graphics' coordinates. Y centres the icon on the inset picture area
            // rather than on the drawn frame.
            var x = 16;
            var y = thumbnailBounds.Top + (thumbnailBounds.Height - inUseIcon.Height) / 2f;
            g.DrawImage(inUseIcon, new RectangleF(x, y, inUseIcon.Width, inUseIcon.Height));
        }
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        // high-quality downscaling for the content only; the previous mode is restored afterwards
        var oldInterpolationMode = context.Graphics.InterpolationMode;
        context.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        base.DrawContent(context, state);
        context.Graphics.InterpolationMode = oldInterpolationMode;
    }
}
