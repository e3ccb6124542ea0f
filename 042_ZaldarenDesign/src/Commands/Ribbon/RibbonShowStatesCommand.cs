/*
 * Ribbon command with no text whose shown and enabled state both follow EditingSlide, rechecked on
 * view and slide changes; executing it does nothing.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonShowStatesCommand : BaseCommand
	{
	    private RibbonShowStatesCommand()
		{
			Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
			Enabled = false;
			Visible = true;
		}

		public override string Text => string.Empty;

		public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
        }

	    protected override void OnUpdate()
		{
			Enabled = Visible = EditingSlide;
		}
	}
}
