/*
 * Edit command for the question bank. It uses quick access key E and takes its Edit label from the
 * Zaldaren resources through the Resources alias. Its execute override calls the base without
 * passing on the values it receives.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design;
using Zaldaren.Resources;
using ElbeLia.Controls;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Resources.Properties;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Windows;
using Resources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkQuestionBankEditCommand : RibbonChunkCommand
    {
        /// <summary>
        /// The private constructor means only code inside this class can construct it directly.
        /// </summary>
        private RibbonChunkQuestionBankEditCommand()
        {
            QuickAccessKey = "E";
        }

        public override string Text => Resources.Edit;

        protected override void OnExecute(params object[] values)
        {
            // The incoming values are dropped, so the base receives an empty params array.
            base.OnExecute();
        }
    }
}
