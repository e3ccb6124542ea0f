/*
 * Menu form of RibbonImportEngageCommand. It keeps the parent's image and repeats its label.
 */
namespace ElbeLia.Commands
{
	public sealed class RibbonImportEngageMenuCommand : RibbonImportEngageCommand
	{
		internal RibbonImportEngageMenuCommand()
		{
		}

		public override string Text
		{
			get { return Properties.Resources.Engage; }
		}
	}
}
