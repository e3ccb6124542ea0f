/*
 * Declares a command with localized text and tooltip and no shortcut. OnUpdate keeps it enabled
 * and visible at all times, whatever state the project is in.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class ObjectCommand : BaseCommand
    {
        internal ObjectCommand()
        {
            Shortcut = Shortcut.None;
        }

        public override string Text => Properties.Resources.ObjectCommandText;

        public override string ToolTipTitle => Properties.Resources.ObjectCommandToolTipTitle;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }
    }
}
