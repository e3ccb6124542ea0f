/*
 * Sealed subclass of the library's sound-from-file ribbon command that adds no members.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands.Overrides
{
    public sealed class RibbonSoundFromFileCommand : Zaldaren.Design.Commands.Ribbon.RibbonSoundFromFileCommand
    {
    }
}
