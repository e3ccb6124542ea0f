/*
 * Sealed subclass of RibbonCharacterHeightCommand that adds only an internal constructor.
 */
namespace Zaldaren.Design.Characters.Commands;

internal sealed class RibbonCharacterFormatHeightCommand : RibbonCharacterHeightCommand
{
    internal RibbonCharacterFormatHeightCommand()
    {
    }
}
