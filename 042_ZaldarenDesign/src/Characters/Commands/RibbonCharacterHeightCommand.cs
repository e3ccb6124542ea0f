/*
 * Shape-height ribbon command whose only change is a character tooltip title from resources. It is
 * left unsealed for subclasses.
 */
namespace Zaldaren.Design.Characters.Commands;
using Zaldaren.Design.Commands.Ribbon;

internal class RibbonCharacterHeightCommand : RibbonShapeHeightCommand
{
    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.CharacterHeightToolTip;

    internal RibbonCharacterHeightCommand()
    {
    }
}
