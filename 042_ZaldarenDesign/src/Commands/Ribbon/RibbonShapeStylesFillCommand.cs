/*
 * Sealed subclass of RibbonShapeFillCommand that adds no behaviour of its own; its private, empty
 * constructor leaves all setup to the base.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShapeStylesFillCommand : RibbonShapeFillCommand
    {
        private RibbonShapeStylesFillCommand()
        {
            
        }
    }
}
