using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Returns back to the project.
    /// </summary>
    public sealed class PreviewShortcutCommand : BaseCommand
    {
        internal PreviewShortcutCommand()
        {
            Shortcut = Shortcut.None;
            Image = null;
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
            Visible = false;
            Enabled = false;
            Image = StockResources.GetSharedImage(StockImages.TabletPassword);
        }

        public override string Text => string.Empty;

        public override string ToolTipTitle => Properties.Resources.Preview;

        /// <summary>
        /// Called when [execute].
        /// </summary>
        /// <param name="values">The values.</param>
        protected override void OnExecute(params object[] values)
        {
            // Left empty so the preview command, not this one, toggles the view.
            if (HasProject)
            {
                // Don't navigate back, allow the preview command to toggle if it is not already in preview mode.
            }
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = HasProject;
            // Shown in the same views as the project shortcut, but never shown as checked.
            Visible = EditingProject || View == UI.ViewType.Alternate || View == UI.ViewType.NotesView;
            Checked = false;
        }
    }
}
