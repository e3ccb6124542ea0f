/*
 * Provides a command that is hidden and disabled by default. OnUpdate enables and shows it
 * whenever a project is open, and it refreshes when the current project changes.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public class PlayerTemplateManagerCommand : BaseCommand
	{
	    protected PlayerTemplateManagerCommand()
	    {
	        Shortcut = Shortcut.None;
	        Enabled = Visible = false;
            Events = ProjectEvent.CurrentProjectChanged;
	    }

	    public override string Text => Resources.PlayerTemplateManagerCommandText;

        public override string ToolTipTitle => Resources.PlayerTemplateManagerCommandToolTipTitle;

        protected override void OnExecute(params object[] values)
        {
            
        }

        protected override void OnUpdate()
        {
            Enabled = HasProject;
            // Visibility always follows Enabled, so the command is never shown while disabled.
            Visible = Enabled;
        }
    }
}
