/*
 * Sealed subclass of RibbonCharacterWidthCommand that adds only an internal constructor.
 */
namespace Zaldaren.Design.Characters.Commands;

internal sealed class RibbonCharacterFormatWidthCommand : RibbonCharacterWidthCommand
{
    internal RibbonCharacterFormatWidthCommand()
    {
    }
}
