/*
 * Paste command that adds nothing to the base paste command.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands
{
	public sealed class RibbonSBPasteCommand : RibbonPasteCommand
	{
		private RibbonSBPasteCommand()
		{
		}
	}
}
