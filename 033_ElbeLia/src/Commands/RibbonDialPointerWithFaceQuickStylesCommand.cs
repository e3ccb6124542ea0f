/*
 * Quick-styles command for a dial pointer with face; it supplies its own gallery instance and
 * leaves the rest to the shared shape quick-styles command.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Ribbon.Widgets;

namespace ElbeLia.Commands
{
    public sealed class RibbonDialPointerWithFaceQuickStylesCommand : RibbonShapeQuickStylesCommand
    {
        protected override QuickStylesGallery CreateGalleryInstance()
        {
            return new DialPointerWithFaceQuickStylesGallery();
        }

        internal RibbonDialPointerWithFaceQuickStylesCommand()
        {
        }
    }
}
