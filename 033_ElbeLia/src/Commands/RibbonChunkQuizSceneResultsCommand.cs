/*
 * Results command for quiz scenes with quick access key Re. Its label comes from the ElbeLia
 * resources through the Resources alias. Execute calls the base and drops the values it receives.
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
    public sealed class RibbonChunkQuizSceneResultsCommand : RibbonChunkCommand
    {
        /// <summary>
        /// The private constructor means only code inside this class can construct it directly.
        /// </summary>
        private RibbonChunkQuizSceneResultsCommand()
        {
            QuickAccessKey = "Re";
        }

        public override string Text => Resources.Results;

        protected override void OnExecute(params object[] values)
        {
            // The received values are not passed on, so the base gets an empty params array.
            base.OnExecute();
        }
    }
}
