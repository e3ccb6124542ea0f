/*
 * Button quick-styles command that adds nothing to the generic shape quick-styles command beyond
 * its internal constructor.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonButtonQuickStylesCommand : RibbonShapeQuickStylesCommand
    {
        internal RibbonButtonQuickStylesCommand() 
            : base()
        {

        }
    }
}
