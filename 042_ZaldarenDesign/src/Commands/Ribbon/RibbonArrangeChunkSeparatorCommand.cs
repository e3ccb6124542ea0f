/*
 * A ribbon command with empty text and tooltip that is made visible on construction and does
 * nothing when executed.
 */
using Zaldaren.Design.UI.Ribbon;
using System.Windows.Forms;



namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonArrangeChunkSeparatorCommand : BaseCommand
    {
        public override string Text
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return string.Empty;
            }
        }

        public RibbonArrangeChunkSeparatorCommand()
        {
            Visible = true;
        }

        protected override void OnExecute(params object[] values)
        {

        }

        /// <summary>
        /// Left empty, so Visible and Enabled keep the values set by the constructor and base
        /// class.
        /// </summary>
        protected override void OnUpdate()
        {

        }
    }
}
