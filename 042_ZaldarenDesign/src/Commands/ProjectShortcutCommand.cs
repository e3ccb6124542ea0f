/*
 * Toolbar shortcut that switches the editor back to the project view when a project is open. It
 * appears only while the project is being edited or in the alternate and notes views, and it shows
 * as checked while the project is being edited.
 */
using System.Windows.Forms;
using Zaldaren.Design.UI;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Returns back to the project.
    /// </summary>
    public sealed class ProjectShortcutCommand : BaseCommand
    {
        internal ProjectShortcutCommand()
        {
            Shortcut = Shortcut.None;
            Image = null;
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
            Visible = false;
            Enabled = false;
            Image = StockResources.GetSharedImage(StockImages.Clipboard_copy);
        }

        public override string Text => string.Empty;

        public override string ToolTipTitle => Properties.Resources.ProjectShortcutCommandToolTipTitle;

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values">The values.</param>
        protected override void OnExecute(params object[] values)
        {
            // Does nothing without a project, although OnUpdate already disables the command in
            // that case.
            if (HasProject)
                View = UI.ViewType.Project;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = HasProject;
            Visible = EditingProject || View == UI.ViewType.Alternate || View == UI.ViewType.NotesView;
            Checked = EditingProject;
        }
    }
}
