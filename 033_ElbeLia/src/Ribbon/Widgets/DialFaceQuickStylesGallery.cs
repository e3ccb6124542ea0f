/*
 * Gallery of dial face quick styles laid out in one row of DialFaceQuickStyleGalleryButton
 * buttons. The current style is read from DialFaceQuickStyle, which the face and pin buttons write
 * when selected.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Properties;
using ItemsStorylineResources = ElbeLia.Design.UI.Ribbon.exFormatterContext;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialFaceQuickStylesGallery : QuickStylesGallery
{
    private const int GalleryRowCount = 1;

    protected override IQuickStyle? QuickStyle => ItemsStorylineResources.DialFaceQuickStyle;

    public DialFaceQuickStylesGallery() : base(
        typeof(DialFaceQuickStyleGalleryButton),
        GalleryRowCount,
        QuickStyleType.DialFace)
    {
    }
}
