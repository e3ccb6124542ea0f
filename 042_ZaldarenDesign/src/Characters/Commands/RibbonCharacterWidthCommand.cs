/*
 * Shape-width ribbon command whose only change is a character tooltip title from resources. It is
 * left unsealed for subclasses.
 */
namespace Zaldaren.Design.Characters.Commands;

using Zaldaren.Design.Commands.Ribbon;

internal class RibbonCharacterWidthCommand : RibbonShapeWidthCommand
{
    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.CharacterWidthToolTip;

    internal RibbonCharacterWidthCommand()
    {
    }
}
