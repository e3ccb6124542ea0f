/*
 * Declares a Replace command that does nothing when executed and whose update keeps it hidden and
 * disabled, so it only supplies text and tooltip resources.
 */
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    [Command("Replace")]
    public sealed class ReplaceCommand : BaseCommand
    {
        internal ReplaceCommand()
        {
        }

        public override string Text
        {
            get { return Properties.Resources.ReplaceCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.ReplaceCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            // Both flags are cleared on every update, whatever the project state.
            Enabled = false;
            Visible = false;
        }
    }
}
