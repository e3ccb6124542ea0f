/*
 * Subclasses the framework ribbon sound command and adds nothing of its own.
 */
#nullable disable

namespace ElbeLia.Commands.Overrides;

public sealed class RibbonSoundCommand : Zaldaren.Design.Commands.Ribbon.RibbonSoundCommand
{
}
