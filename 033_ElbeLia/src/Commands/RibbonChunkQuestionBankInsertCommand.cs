/*
 * Insert command for the question bank with quick access key I. Its label comes from the ElbeLia
 * resources through the Resources alias. Execute forwards to the base without the values it
 * receives.
 */
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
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
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Windows;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkQuestionBankInsertCommand : RibbonChunkCommand
    {
        /// <summary>
        /// The private constructor means only code inside this class can construct it directly.
        /// </summary>
        private RibbonChunkQuestionBankInsertCommand()
        {
            QuickAccessKey = "I";
        }

        public override string Text => Resources.Insert;

        protected override void OnExecute(params object[] values)
        {
            // The values argument is not forwarded, so the base sees an empty params array.
            base.OnExecute();
        }
    }
}
