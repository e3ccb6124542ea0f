/*
 * Quick-styles ribbon command for markers. It differs from its base only by supplying a
 * MarkerQuickStylesGallery as its gallery.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Ribbon.Widgets;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerQuickStylesCommand : RibbonShapeQuickStylesCommand
    {
        internal RibbonMarkerQuickStylesCommand()
        {
        }

        protected override QuickStylesGallery CreateGalleryInstance()
        {
            return new MarkerQuickStylesGallery();
        }
    }
}
