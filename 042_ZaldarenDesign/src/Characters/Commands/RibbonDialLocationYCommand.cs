/*
 * Inherits all behaviour from RibbonShapeLocationYCommand unchanged, under its own sealed type.
 */
namespace Zaldaren.Design.Characters.Commands;
using Design.Commands.Ribbon;

internal sealed class RibbonDialLocationYCommand : RibbonShapeLocationYCommand
{
}
