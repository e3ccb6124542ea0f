/*
 * Ribbon tab command that customises only its text resource and the quick-access key JD.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace Zaldaren.Design.Characters.Commands;

public class RibbonTabCharacterToolsDesignCommand : RibbonTabBaseCommand
{
	public override string Text => Design.Properties.Resources.StarDesignStar;

	protected RibbonTabCharacterToolsDesignCommand()
	{
		base.QuickAccessKey = "JD";
	}
}
