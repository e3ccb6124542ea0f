/*
 * Fills space in a layout with a two-space caption. It is always visible but never enabled.
 */
namespace Zaldaren.Design.Commands
{
    public sealed class SpacerCommand
		: BaseCommand
	{
        public override string Text => "  ";
		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
            Enabled = false;
			Visible = true;
		}
	}
}
