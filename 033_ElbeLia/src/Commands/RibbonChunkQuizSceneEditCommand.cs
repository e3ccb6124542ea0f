/*
 * Edit command for quiz scenes with the two-letter quick access key ED. It takes its Edit label
 * from the Zaldaren resources through the Resources alias. Execute calls the base without the
 * received values.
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
    public sealed class RibbonChunkQuizSceneEditCommand : RibbonChunkCommand
    {
        /// <summary>
        /// The private constructor means only code inside this class can construct it directly.
        /// </summary>
        private RibbonChunkQuizSceneEditCommand()
        {
            QuickAccessKey = "ED";
        }

        public override string Text => Resources.Edit;

        protected override void OnExecute(params object[] values)
        {
            // The received values are not forwarded, so the base gets an empty params array.
            base.OnExecute();
        }
    }
}
