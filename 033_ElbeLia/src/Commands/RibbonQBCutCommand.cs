/*
 * Cut command for the question bank grid that is always visible and is enabled by the base cut
 * rule, limited to at most one selected grid item.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.UI.Quiz;

namespace ElbeLia.Commands
{
	public class RibbonQBCutCommand : RibbonCutCommand
	{
		#region Constructors

		protected RibbonQBCutCommand()
		{
			Events |= ProjectEvent.None;
			Enabled = false;
			QuickAccessKey = "X";
		}

		#endregion

		#region Properties & Methods

		public override string Text => ElbeLia.Properties.Resources.Cut;

		protected override void OnExecute(params object[] values)
		{
			base.OnExecute();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (Enabled)
			{
				var control = QuestionBankGridListUserControl.Instance;
				// Two or more selected rows disable cutting, and a missing grid control leaves the
				// base decision in place.
				if (control != null && control.GridList.SelectedItems.Count > 1)
				{
					Enabled = false;
				}
			}

			Visible = true;
		}

		#endregion
	}
}
