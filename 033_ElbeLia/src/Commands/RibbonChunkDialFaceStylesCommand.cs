/*
 * Specialises the dial style ribbon command for dial faces. It gives the face label and declares
 * DialFace as its target type. The lookup maps each selected dial's style through the factory's
 * face mapping, and the base class compares the result with DialFace to decide visibility.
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
    public sealed class RibbonChunkDialFaceStylesCommand : RibbonChunkDialStylesCommand 
    {
        internal RibbonChunkDialFaceStylesCommand()
        {
        }

        public override string Text => Resources.FaceStyles;
        /// <summary>
        /// The base class shows this command only when every selected dial's style maps to this
        /// value.
        /// </summary>
        protected override QuickStyleType QuickStyleType => QuickStyleType.DialFace;
        
        protected override QuickStyleType QuickStyleTypeGroupingLookup(DialStyle dialStyle)
        {
            // For style the face style should match the given QuickStyleType on the command
            return DialPainterFactory.GetFaceQuickStyleTypeForStyle(dialStyle);
        }
    }
}
