using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Displays the Recent Dialog
    /// </summary>
    [Command("Recent")]
    public sealed class RecentCommand : BaseCommand
    {
        internal RecentCommand()
        {
        }

        public override string Text => Properties.Resources.RecentCommandText;

        public override string ToolTipTitle => Properties.Resources.RecentCommandToolTipTitle;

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
            Enabled = true;
            Visible = Enabled;
        }
    }
}
