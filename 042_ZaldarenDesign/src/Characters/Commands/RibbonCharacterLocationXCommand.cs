/*
 * Inherits all behaviour from RibbonShapeLocationXCommand unchanged, under its own sealed type.
 */
namespace Zaldaren.Design.Characters.Commands;
using Design.Commands.Ribbon;

internal sealed class RibbonCharacterLocationXCommand : RibbonShapeLocationXCommand
{
}
