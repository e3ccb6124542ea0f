using System.Drawing;
using Zaldaren.Model;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// One slide of the preview pop-up's gallery: the slide's title under its thumbnail. Choosing it
/// tells the pop-up, which raises PreviewSlideSelected with the slide; the pop-up marks the
/// previewed slide's button as current.
/// </summary>
public sealed class PreviewSlideGalleryButton : RibbonGalleryButton
{
    private const int ThumbnailSize = 120;

    private readonly PreviewSelectRibbonPopup popup;
    private IThumbnail thumbnail;

    public PreviewSlideGalleryButton(PreviewSelectRibbonPopup popup, ISlide slide)
        : base(slide.Title)
    {
        this.popup = popup;
        Slide = slide;
    }

    public ISlide Slide { get; }

    /// <summary>The slide's thumbnail, made on first use and kept while it stays valid.</summary>
    public override Image Image
    {
        get
        {
            if (thumbnail is null || !thumbnail.IsValid)
            {
                thumbnail?.Dispose();
                thumbnail = Slide.GetPrimaryLanguageThumbnail(ThumbnailSize);
            }
            return thumbnail?.Image;
        }
        set { }
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        popup.NotifyPreviewSlideSelected(Slide);
        return base.OnSelected(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            thumbnail?.Dispose();
            thumbnail = null;
        }
        base.Dispose(disposing);
    }
}
