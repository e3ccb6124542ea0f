/*
 * Ribbon tab command that customises only its text resource and the quick-access key JF.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace Zaldaren.Design.Characters.Commands;

public class RibbonTabCharacterToolsFormatCommand : RibbonTabBaseCommand
{
	public override string Text => Design.Properties.Resources.StarFormatStar;

	protected RibbonTabCharacterToolsFormatCommand()
	{
		base.QuickAccessKey = "JF";
	}
}
