using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Displays the Properties Dialog
    /// </summary>
    public sealed class PropertiesCommand : BaseCommand
    {
        internal PropertiesCommand()
        {
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
            Enabled = false;
            Visible = true;
        }

        public override string Text => Properties.Resources.PropertiesCommandText;

        public override string ToolTipTitle => Properties.Resources.PropertiesCommandToolTipTitle;

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values">The values.</param>
        protected override void OnExecute(params object[] values)
        { }

        /// <summary>
        /// Validates the specified command.
        /// </summary>
        protected override void OnUpdate()
        {
            // Overrides the enabled and visible values set in the constructor on every update.
            Enabled = false;
            Visible = false;
        }
    }
}
