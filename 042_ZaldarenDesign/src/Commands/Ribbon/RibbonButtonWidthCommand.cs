/*
 * Button width command that inherits the generic shape-width behavior unchanged and overrides only
 * the tooltip title with a button resource.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonButtonWidthCommand : RibbonShapeWidthCommand
    {
        internal RibbonButtonWidthCommand() 
            : base()
        {
        }

        public override string ToolTipTitle
        {
            get
            {
                return Resources.ButtonWidthToolTipTitle;
            }
        }

    }
}
