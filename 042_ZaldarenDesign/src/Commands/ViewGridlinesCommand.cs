/*
 * Toggles the project's ShowGrid flag and shows that flag as the command's check state.
 */
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    public sealed class ViewGridlinesCommand : BaseCommand
    {
        internal ViewGridlinesCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
        }

        public override string Text
        {
            get { return Design.Properties.Resources.ViewGridlinesCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            // The toggle needs a Stage, while OnUpdate keeps the command always visible and
            // enabled. With no Stage, a click does nothing.
            if (Stage != null)
            {
                Project.ShowGrid = !Project.ShowGrid;
            }
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = true;
            // Shows unchecked when there is no project.
            Checked = (Project != null && Project.ShowGrid);
        }
    }
}
