/*
 * Effects command for a dial pointer with face; it keeps the generic shape-effects behaviour and
 * only supplies its own text and tooltip title.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public class RibbonDialPointerWithFaceEffectsCommand : RibbonShapeEffectsCommand
    {
        protected RibbonDialPointerWithFaceEffectsCommand()
        {
        }

        public override string Text
        {
            get { return Properties.Resources.PointerEffects; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.PointerEffectsToolTip; }
        }
    }
}
