/*
 * Ribbon command for a pass-result button with a shared image and localized caption and tooltip.
 * It stays enabled and visible on every update and does nothing itself when executed.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Shapes;

namespace ElbeLia.Commands
{
	public sealed class RibbonEditQuizScenePassResultCommand : BaseCommand
	{
		internal RibbonEditQuizScenePassResultCommand()
		{
			// The flags combined with OR choose the project events this command reacts to: view,
			// current slide and shape selection changes.
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
			Image = SR.GetSharedImage("Quiz.resultPass16.png");
			QuickAccessKey = "SF";
		}

		public override string Text
		{
			get { return Properties.Resources.PassResult; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.PassResultToolTip; }
		}

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			Enabled = true;
			Visible = true;
		}
	}
}
