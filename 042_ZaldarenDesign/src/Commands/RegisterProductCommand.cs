using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Registers the product.
    /// </summary>
    public sealed class RegisterProductCommand : BaseCommand
    {
        internal RegisterProductCommand() => Shortcut = Shortcut.None;

        public override string Text => Properties.Resources.RegisterProductCommandText;
        public override string ToolTipTitle => Properties.Resources.RegisterProductCommandToolTipTitle;

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values">The values.</param>
        protected override void OnExecute(params object[] values) => MainForm.RegisterProduct();

        /// <summary>
        /// Called when update.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }
    }
}
