/*
 * Clip-organizer sound entry that only manages its own state: it is always visible, enabled only
 * while a slide is being edited, and executing it does nothing.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonSoundFromClipCommand : BaseCommand
	{
	    internal RibbonSoundFromClipCommand()
		{
		}

		public override string Text => Resources.AndSoundFromClipOrganizerDotDotDot;

		public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			Enabled = EditingSlide;
		    Visible = true;
		}
	}
}
