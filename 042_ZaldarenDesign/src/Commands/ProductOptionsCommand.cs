using System.Windows.Forms;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Options;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Configures the software based on a product file.
    /// </summary>
    public sealed class ProductOptionsCommand : BaseCommand
    {
        internal ProductOptionsCommand()
        {
            Shortcut = Shortcut.None;
            // No project events, because its state never depends on the project.
            Events = ProjectEvent.None;
        }

        public override string Text => Properties.Resources.ProductOptionsCommandText;

        public override string ToolTipTitle => Properties.Resources.ProductOptionsCommandToolTipTitle;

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
            Enabled = true;
            Visible = Enabled;
        }
    }
}
