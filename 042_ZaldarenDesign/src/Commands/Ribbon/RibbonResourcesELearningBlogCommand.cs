/*
 * Opens the blog in-product help content. The label and the tooltip title come from the same
 * resource string, and the quick access key is R.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResourcesELearningBlogCommand : BaseCommand
	{
		internal RibbonResourcesELearningBlogCommand()
		{
			QuickAccessKey = "R";
			Shortcut = Shortcut.None;
			Image = StockResources.GetSharedImage( StockImages.ELearningBlog );
		}

		public override string Text => Resources.RapidELearningBlog;

		public override string ToolTipTitle => Resources.RapidELearningBlog;

		protected override void OnExecute( params object[] values )
		{
			InProductContent.OpenHelpLink( InProductContentId.Blog );
		}

		/// <summary>
		/// Only Enabled is set here, so visibility stays whatever the base class holds.
		/// </summary>
		protected override void OnUpdate()
		{
			Enabled = true;
		}
	}
}
