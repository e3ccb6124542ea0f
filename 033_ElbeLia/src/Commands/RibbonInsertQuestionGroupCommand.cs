/*
 * Ribbon command for a new question group, with a shared image, label and tooltip. OnUpdate sets
 * it enabled and visible on every view, project or slide change.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Shared;

namespace ElbeLia.Commands
{
	public sealed class RibbonInsertQuestionGroupCommand : BaseCommand
	{
		internal RibbonInsertQuestionGroupCommand()
		{
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            Image = SR.GetSharedImage("Quiz.questionGroup16.png");
		}

		public override string Text
		{
			get { return Properties.Resources.NewAndGroup; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.NewAndGroupToolTip; }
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
