using ElbeLia.Shapes;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// Edits a word bank question with the base grid of choices.
    /// </summary>
    public sealed class WordBankQuestionControl : QuestionControlBase
    {
        public WordBankQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
        }

        public override string DisplayName => Resources.WordBankQuestion;
    }
}
