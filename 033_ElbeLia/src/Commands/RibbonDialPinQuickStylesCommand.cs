/*
 * Quick-styles command for dials with a pin; it supplies its own gallery instance and otherwise
 * relies on the shared shape quick-styles command.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Ribbon.Widgets;

namespace ElbeLia.Commands
{
    public sealed class RibbonDialPinQuickStylesCommand : RibbonShapeQuickStylesCommand
    {
        protected override QuickStylesGallery CreateGalleryInstance()
        {
            return new DialWithPinQuickStylesGallery();
        }

        internal RibbonDialPinQuickStylesCommand()
        {
        }
    }
}
