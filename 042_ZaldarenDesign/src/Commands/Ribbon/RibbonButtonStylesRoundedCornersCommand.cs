/*
 * Rounded-corner styles command for buttons that inherits the shape rounded-corner behavior
 * unchanged and, unlike the other button commands here, has a public constructor.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using Serilog;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonButtonStylesRoundedCornersCommand : RibbonShapeStylesRoundedCornersCommand  
    {
        public RibbonButtonStylesRoundedCornersCommand()
            : base()
        {

        }
    }
}
