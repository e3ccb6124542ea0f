/*
 * Specialises the dial style ribbon command for pointers on dials that group as
 * DialPointerWithPin. The lookup maps each selected dial's style through the factory's pointer
 * mapping. The base class shows the command only when all selected dials give that one type.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Enums;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls.Dials;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkDialNeedleStylesCommand : RibbonChunkDialStylesCommand 
    {
        internal RibbonChunkDialNeedleStylesCommand()
        {
        }

        public override string Text => Resources.PointerStyles;
        protected override QuickStyleType QuickStyleType => QuickStyleType.DialPointerWithPin;
        
        protected override QuickStyleType QuickStyleTypeGroupingLookup(DialStyle dialStyle)
        {
            // For style the pointer style should match the given QuickStyleType on the command
            return DialPainterFactory.GetPointerQuickStyleTypeForStyle(dialStyle);
        }
    }
}
