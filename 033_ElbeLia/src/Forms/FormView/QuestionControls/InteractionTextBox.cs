using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using Zaldaren.Collections.Generic;
using System.Windows.Forms;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    public sealed class InteractionTextBox : InteractionTextBoxBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionTextBox"/> class.
        /// </summary>
        /// <param name="questionControl">The question control.</param>
        public InteractionTextBox(QuestionControlBase questionControl)
            : base(questionControl)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionTextBox"/> class.
        /// </summary>
        public InteractionTextBox()
            : base(null)
        {
        }


        /// <summary>
        /// Processes the ctrl z key.
        /// </summary>
        protected override void ProcessCtrlZKey()
        {
            // Undo and redo go through the application-wide commands instead of the text box's own
            // history, so question edits share one undo stack.
            Command.GetCommand("Undo").Execute();
        }

        /// <summary>
        /// Processes the ctrl y key.
        /// </summary>
        protected override void ProcessCtrlYKey()
        {
            Command.GetCommand("Redo").Execute();
        }
    }
}
