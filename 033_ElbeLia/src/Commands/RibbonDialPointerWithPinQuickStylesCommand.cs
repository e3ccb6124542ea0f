/*
 * Quick-styles command for a dial pointer with pin; it supplies its own gallery instance and
 * leaves the rest to the shared shape quick-styles command.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Ribbon.Widgets;

namespace ElbeLia.Commands
{
    public sealed class RibbonDialPointerWithPinQuickStylesCommand : RibbonShapeQuickStylesCommand
    {
        protected override QuickStylesGallery CreateGalleryInstance()
        {
            return new DialPointerWithPinQuickStylesGallery();
        }

        internal RibbonDialPointerWithPinQuickStylesCommand()
        {
        }
    }
}
