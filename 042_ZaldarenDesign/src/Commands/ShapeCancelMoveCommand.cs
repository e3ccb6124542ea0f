/*
 * Cancels a shape drag in progress on the stage. The command is always visible and enabled, has no
 * image or shortcut, and reacts to no project events.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class ShapeCancelMoveCommand : BaseCommand
	{
		private ShapeCancelMoveCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;
			Image = null;

			Events = ProjectEvent.None;
		}

		public override string Text => Resources.ShapeCancelMoveCommandText;
		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
			Stage.CancelDrag();
		}

		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = true;
		}
	}
}
