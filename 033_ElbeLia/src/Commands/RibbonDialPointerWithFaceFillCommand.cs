/*
 * Fill command for a dial pointer with face; the generic shape-fill behaviour is kept, and only
 * the displayed text and tooltip title differ.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public class RibbonDialPointerWithFaceFillCommand : RibbonShapeFillCommand
    {
        protected RibbonDialPointerWithFaceFillCommand()
        {
        }

        public override string Text
        {
            get { return Properties.Resources.PointerFill; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.PointerFillToolTip; }
        }
    }
}
