/*
 * Ribbon command that opens the simple project size form for the active story, with the
 * presentation text as its label.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Forms.ProjectSize;

namespace ElbeLia.Commands
{
	public sealed class RibbonProjectSizeCommand : BaseCommand
	{
		/// <summary>
		/// Private, so other code cannot create it with new.
		/// </summary>
		private RibbonProjectSizeCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.FormatControlSizePng);
			QuickAccessKey = "S";
		}

		#region Properties

		public override string Text => ElbeLia.Properties.Resources.SlideNewLineSize;

		public override string ToolTipTitle => ElbeLia.Properties.Resources.SlideSizeToolTip;

		#endregion

		protected override void OnExecute(params object[] values)
		{
			// Get active project
			var project = ProgramState.Story;
			// With no story loaded, executing does nothing.
			if (project != null)
			{
				SimpleProjectSizeForm.Show(project, ElbeLia.Properties.Resources.Presentation);
			}
		}

		protected override void OnUpdate()
		{
		}
	}
}
