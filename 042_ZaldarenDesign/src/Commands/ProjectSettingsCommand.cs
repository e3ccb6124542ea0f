using System.Windows.Forms;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Options;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Displays the Option Dialog
    /// </summary>
    public sealed class ProjectSettingsCommand : BaseCommand
    {
        internal ProjectSettingsCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.CurrentProjectChanged;
        }

        public override string Text => Properties.Resources.ProjectSettingsCommandText;

        public override string ToolTipTitle => Properties.Resources.ProjectSettingsCommandToolTipTitle;

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values">The values.</param>
        protected override void OnExecute(params object[] values) { }

        /// <summary>
        /// Validates the specified command to be visible.
        /// </summary>
        protected override void OnUpdate()
        {
            // Visible even without a project, only disabled.
            Enabled = HasProject;
            Visible = true;
        }
    }
}
