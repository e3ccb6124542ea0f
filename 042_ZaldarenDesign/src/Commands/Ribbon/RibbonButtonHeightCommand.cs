/*
 * Button height command that inherits the generic shape-height behavior unchanged and overrides
 * only the tooltip title with a button-specific resource.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonButtonHeightCommand : RibbonShapeHeightCommand
    {
        internal RibbonButtonHeightCommand() 
            : base()
        {
        }

        public override string ToolTipTitle
        {
            get
            {
                return Resources.ButtonHeightToolTipTitle;
            }
        }
    }
}
