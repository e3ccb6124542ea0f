/*
 * Border command for a dial pointer with face; the generic shape-outline behaviour is kept, and
 * only the displayed text and tooltip title differ.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public class RibbonDialPointerWithFaceOutlineCommand : RibbonShapeOutlineCommand
    {
        protected RibbonDialPointerWithFaceOutlineCommand()
        {
        }

        public override string Text
        {
            get { return Properties.Resources.PointerBorder; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.PointerBorderToolTip; }
        }
    }
}
