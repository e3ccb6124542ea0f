/*
 * Width command for web objects that keeps the inherited shape width behavior and changes only the
 * tooltip title.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonWebObjectWidthCommand : RibbonShapeWidthCommand
    {
        protected RibbonWebObjectWidthCommand() : base()
        {

        }

        public override string ToolTipTitle => Resources.WebObjectWidthToolTipTitle;
    }
}
