/*
 * Distinct command type reusing inherited Y-location behaviour unchanged.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace Zaldaren.Design.Characters.Commands;

internal sealed class RibbonRadioButtonLocationYCommand : RibbonShapeLocationYCommand
{
}
