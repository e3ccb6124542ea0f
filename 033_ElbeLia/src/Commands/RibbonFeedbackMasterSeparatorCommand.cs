/*
 * Ribbon command with no caption, tooltip, action or update logic; it is made visible when
 * constructed and does not change after that.
 */
using Zaldaren.Design.Commands;

namespace ElbeLia.Commands
{
	public sealed class RibbonFeedbackMasterSeparatorCommand : BaseCommand
	{
		public override string Text
		{
			get { return string.Empty; }
		}

		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}

		public RibbonFeedbackMasterSeparatorCommand()
		{
			Visible = true;
		}

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
		}
	}
}
