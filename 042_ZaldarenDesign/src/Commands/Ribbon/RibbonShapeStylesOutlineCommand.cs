/*
 * Sealed subclass of RibbonShapeOutlineCommand with no added behaviour and a private constructor.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShapeStylesOutlineCommand : RibbonShapeOutlineCommand
    {
        private RibbonShapeStylesOutlineCommand()
        {
            
        }
    }
}
