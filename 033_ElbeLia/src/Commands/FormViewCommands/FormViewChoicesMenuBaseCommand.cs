/*
 * Shared base for the choice menu commands, which resolve the question control through the
 * FormView singleton and show no tooltip title.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Forms.FormView;
using ElbeLia.Forms.FormView.QuestionControls;

namespace ElbeLia.Commands.FormViewCommands
{
	internal abstract class FormViewChoicesMenuBaseCommand : BaseCommand
	{
		protected QuestionControlBase QuestionControl
		{
			get
			{
				// This is null when no FormView exists, and every subclass checks for that.
				return Forms.FormView.FormView.Instance != null
					? Forms.FormView.FormView.Instance.QuestionControl
					: null;
			}
		}

		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}
    }
}
