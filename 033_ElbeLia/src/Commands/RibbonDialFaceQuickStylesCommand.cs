/*
 * Quick-styles command for the dial face; it only supplies the gallery instance and leaves
 * everything else to the shared shape quick-styles command.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Ribbon.Widgets;

namespace ElbeLia.Commands
{
    public sealed class RibbonDialFaceQuickStylesCommand : RibbonShapeQuickStylesCommand
    {
        protected override QuickStylesGallery CreateGalleryInstance()
        {
            return new DialFaceQuickStylesGallery();
        }

        internal RibbonDialFaceQuickStylesCommand()
        {
        }
    }
}
