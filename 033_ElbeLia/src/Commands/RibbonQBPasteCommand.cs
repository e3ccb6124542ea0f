/*
 * Paste command for question banks that adds nothing to the base paste command.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands
{
	public class RibbonQBPasteCommand : RibbonPasteCommand
	{
		#region Constructors

		protected RibbonQBPasteCommand()
		{
		}

		#endregion
	}
}
