/*
 * Check-box height command that inherits the generic shape-height behavior unchanged and overrides
 * only the tooltip title with a check-box resource.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel.Design;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonCheckBoxHeightCommand : RibbonShapeHeightCommand
    {
        /// <summary>
        /// Internal constructor that adds nothing to the base construction.
        /// </summary>
        internal RibbonCheckBoxHeightCommand() 
            : base()
        {
        }

        public override string ToolTipTitle
        {
            get
            {
                return Resources.CheckBoxHeightToolTip;
            }
        }

    }
}
