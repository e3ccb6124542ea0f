/*
 * Ribbon group command for the master view. It is enabled and visible only when a project is open
 * and the master view is active. In that state, with a slide current, its caption is the current
 * slide's name; otherwise it uses fixed text.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class SlideMasterGroupCommand
		: BaseCommand
	{
		internal SlideMasterGroupCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;
			Image = null;

			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;

			Visible = false;
		}

		public override string Text
		{
			get
			{
				if (Enabled && View == Views.Master && ProjectProvider.CurrentSlide is not null)
				{
					return ProjectProvider.CurrentSlide.Name;
				}

				return Resources.SlideMasterGroupCommandText;
			}
        }

		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
            Enabled = (HasProject && View == Views.Master);
			Visible = Enabled;

			Refresh();
		}
	}
}
