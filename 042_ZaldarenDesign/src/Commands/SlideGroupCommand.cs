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

        public override string Text
        {
            get
            {
                // In overlay view the label shows the current slide's name; in all other cases it
                // shows the stock slide label.
                if (View == Timeline.TimelineView.Overlay)
                {
                    if (ProjectProvider.CurrentSlide is not null)
                    {
                        return ProjectProvider.CurrentSlide.Name;
                    }
                }
                return Zaldaren.Resources.Properties.Resources.Slide;
            }
        }

        public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
            // Shown only when a project is open, the view is slide or overlay, and a slide is
            // current.
            Enabled = (HasProject && (View == Timeline.TimelineView.Slide || View == Timeline.TimelineView.Overlay) && ProjectProvider.CurrentSlide is not null);
			Visible = Enabled;

			Refresh();
		}
	}
}
