using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    public sealed class SlideGroupCommand
		: BaseCommand
	{
		internal SlideGroupCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;
			Image = null;

			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;

			Visible = false;
		}

        public override string Text => Zaldaren.Resources.Properties.Resources.Slide;

        public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
            // Shown only when a project is open, the view is the slide view, and a slide is current.
            Enabled = (HasProject && View == Zaldaren.Design.UI.ViewType.Slide && ProjectProvider.CurrentSlide is not null);
			Visible = Enabled;

			Refresh();
		}
	}
}
