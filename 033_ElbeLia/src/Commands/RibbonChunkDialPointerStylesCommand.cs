/*
 * Specialises the dial style ribbon command for pointers on dials that group as
 * DialPointerWithFace. Each selected dial's style goes through the factory's pointer mapping, and
 * the base class compares the result with this target type.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls.Dials;
using Zaldaren.Enums;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkDialPointerStylesCommand : RibbonChunkDialStylesCommand
    {        
        public override string Text => Resources.PointerStyles;
        protected override QuickStyleType QuickStyleType => QuickStyleType.DialPointerWithFace;

        protected override QuickStyleType QuickStyleTypeGroupingLookup(DialStyle dialStyle)
        {
            // For style the pointer style should match the given QuickStyleType on the command
            return DialPainterFactory.GetPointerQuickStyleTypeForStyle(dialStyle);
        }

        internal RibbonChunkDialPointerStylesCommand()
        {
            // The base constructor runs first and sets the dial styles image, so this line
            // replaces it with the needle image for this command only.
            Image = StockResources.GetSharedImage(StockImages.Needle32);
        }
    }
}
