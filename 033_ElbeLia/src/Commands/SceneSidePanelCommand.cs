/*
 * Defines the Scene Panel command, which does nothing when run and only keeps its own state: each
 * update shows it in the Scene view alone and enables it whenever a project is open.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;

namespace ElbeLia.Commands
{
    using Properties;

    /// <summary>
    /// Scene Side Panel Command
    /// </summary>
    [ZaldarenDisplayName("Scen&e Panel")]
    [ZaldarenCategory(Categories.Application)]
    [ZaldarenOrder(CommandOrder.ScenePanelCommand)]
    public sealed class SceneSidePanelCommand : BaseCommand
    {
        private SceneSidePanelCommand()
        {
            this.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ViewChanged | ProjectEvent.ViewChanged;
        }

        /// <summary>
        /// Gets the command text
        /// </summary>
        public override string Text => Resources.Scene;

        /// <summary>
        /// Gets the tooltip text
        /// </summary>
        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {

        }

        protected override void OnUpdate()
        {
            this.Visible = View == Zaldaren.Design.UI.ViewType.Scene;
            // Enabling looks only at whether a project is open, not at the view, so outside the
            // Scene view the command can be enabled while hidden.
            this.Enabled = ProjectFile.Current != null;
        }
    }
}
