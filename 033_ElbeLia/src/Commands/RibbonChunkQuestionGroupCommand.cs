/*
 * Group command for questions with the two-letter quick access key Gr. Execute forwards to the
 * base and drops the arguments it receives.
 */
using ElbeLia.Properties;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design;
using Zaldaren.Resources;
using ElbeLia.Controls;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Design.Commands;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkQuestionGroupCommand : RibbonChunkCommand
    {
        /// <summary>
        /// The private constructor means only code inside this class can construct it directly.
        /// </summary>
        private RibbonChunkQuestionGroupCommand()
        {
            QuickAccessKey = "Gr";
        }

        public override string Text => Resources.Group;

        protected override void OnExecute(params object[] values)
        {
            // The base call passes no values, even when some are received.
            base.OnExecute();
        }
    }
}
