/*
 * Specialises the dial style ribbon command for dial pins, with DialPin as its target type. The
 * grouping lookup passes each dial's style through the factory's face mapping. The base class
 * shows the command only when every selected dial yields DialPin.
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
    public sealed class RibbonChunkDialPinStylesCommand : RibbonChunkDialStylesCommand 
    {
        internal RibbonChunkDialPinStylesCommand()
        {
        }

        public override string Text => Resources.PinStyles;
        protected override QuickStyleType QuickStyleType => QuickStyleType.DialPin;

        protected override QuickStyleType QuickStyleTypeGroupingLookup(DialStyle dialStyle)
        {
            // For style the pin style should match the given QuickStyleType on the command
            return DialPainterFactory.GetFaceQuickStyleTypeForStyle(dialStyle);
        }
    }
}
