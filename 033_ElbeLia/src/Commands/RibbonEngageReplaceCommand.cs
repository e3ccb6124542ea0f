/*
 * Ribbon command that passes the single selected Engage shape to the insert-slide dialog's replace
 * routine. It also refreshes on history changes and is disabled while a project is loading.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Forms.InsertSlide;
using ElbeLia.Properties;
using ElbeLia.Shapes;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageReplaceCommand : BaseCommand
	{
		public override string Text { get { return Properties.Resources.ReplaceInteraction; } }

		public override string ToolTipTitle { get { return Properties.Resources.ReplaceInteractionTooltip; } }

		private RibbonEngageReplaceCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.CdDevice_16xLG);
			// The |= operator keeps the events already set and adds history changes.
			Events |= ProjectEvent.HistoryChanged;
		}

		protected override void OnExecute(params object[] values)
		{
            // GetShape returns null for no selection, several selected shapes, or a non-Engage
            // shape, and that null is passed on unchanged.
            InsertSlideDialog.ReplaceEngageInteraction(this.GetShape());
        }

		protected override void OnUpdate()
		{
			Enabled = !ProjectFileBase<IProject>.Loading;
			Visible = true;
		}

		private IEngageWebObjectShape GetShape()
		{
			if (ProjectProvider.CurrentSlideBase == null || ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1)
			{
				return null;
			}

			return ProjectProvider.CurrentSlideBase.SelectedShapes[0] as IEngageWebObjectShape;
		}
	}
}
