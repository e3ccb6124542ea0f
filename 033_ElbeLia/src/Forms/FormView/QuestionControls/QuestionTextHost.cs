/*
 * Text host for a question control's text box. It builds its own TextEditor over the given control
 * with spell checking on, and wraps the base context menu in before and after calls on the owning
 * question control.
 */
using Zaldaren.Design;
using Zaldaren.Model.Text;
namespace ElbeLia.Forms.FormView.QuestionControls
{
    using System.Drawing;

    using Design;


    internal class QuestionTextHost : TextHost
    {
        #region Fields

        private readonly ITextEditor textEditor;
        private readonly QuestionControlBase questionControl;

        #endregion

        #region Properties

        #region Protected

        protected override ITextEditor TextEditor
        {
            get
            {
                return textEditor;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// The finally block runs AfterShowContextMenu even if showing the menu throws, so the
        /// before and after calls always come in pairs.
        /// </summary>
        public override void ShowContextMenu(ITextRange wordRange, SpellCheckResult spellCheckResult, Point position)
        {
            questionControl.BeforeShowContextMenu(textEditor);
            try
            {
                base.ShowContextMenu(wordRange, spellCheckResult, position);
            }
            finally
            {
                questionControl.AfterShowContextMenu(textEditor);
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The base receives a null editor because the editor needs this host to be built; the
        /// TextEditor override supplies it afterwards.
        /// </summary>
        public QuestionTextHost(ITextControl textControl, QuestionControlBase questionControl)
            : base((ITextEditor)null)
        {
            textEditor = new TextEditor(textControl, this);
            textControl.SpellCheckEnabled = true;
            this.questionControl = questionControl;
        }

        #endregion

        #endregion
    }
}
