/*
 * Provides the shape quick-styles ribbon command whose gallery is a new
 * SliderTrackQuickStylesGallery; everything else comes from the base class.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Ribbon.Widgets;

namespace ElbeLia.Commands;

public sealed class RibbonSliderTrackQuickStylesCommand : RibbonShapeQuickStylesCommand
{
    internal RibbonSliderTrackQuickStylesCommand()
    {
    }

    protected override QuickStylesGallery CreateGalleryInstance()
    {
        return new SliderTrackQuickStylesGallery();
    }
}
