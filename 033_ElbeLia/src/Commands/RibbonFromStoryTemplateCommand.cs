/*
 * Gives FromStoryTemplateCommand a shared app image and the Storyline label. All behaviour is
 * inherited.
 */
using ElbeLia.Shared;

namespace ElbeLia.Commands
{
	public sealed class RibbonFromStoryTemplateCommand : FromStoryTemplateCommand
	{
		internal RibbonFromStoryTemplateCommand()
		{
			Image = SR.GetSharedImage("Stock.Images.app32.png");
		}

		public override string Text
		{
			get { return Properties.Resources.Storyline; }
		}
	}
}
