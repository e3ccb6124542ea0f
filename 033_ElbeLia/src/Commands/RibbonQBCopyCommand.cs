/*
 * Copy command for the question bank grid that is enabled as the base copy command decides, but
 * never when more than one grid item is selected.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.UI.Quiz;

namespace ElbeLia.Commands
{
	public class RibbonQBCopyCommand : RibbonCopyCommand
	{
		#region Constructors

		protected RibbonQBCopyCommand()
		{
			Events |= ProjectEvent.None;
			Enabled = false;
			QuickAccessKey = "C";
		}

		#endregion

		#region Methods

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (Enabled)
			{
				var control = QuestionBankGridListUserControl.Instance;
				// With no grid control present, the base decision stands.
				if (control != null && control.GridList.SelectedItems.Count > 1)
				{
					Enabled = false;
				}
			}
		}

		#endregion
	}
}
