using ElbeLia.Shapes;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// Edits a true/false question: its two choices, which one is correct, and their feedback.
    /// </summary>
    public sealed class TrueFalseQuestionControl : QuestionControlBase
    {
        private const int TrueFalseChoiceCount = 2;

        public TrueFalseQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
        }

        public override string DisplayName => Resources.TrueFalseQuestion;

        protected override int ValidationChoiceCount => TrueFalseChoiceCount;

        protected override string ValidationChoiceCountMessage => Resources.TrueFalseQuestionMustHaveTwoAnswersSpecified;

        /// <summary>
        /// The question always has its two choices, so rows are neither added nor reordered.
        /// </summary>
        protected override void InitGridList()
        {
            base.InitGridList();
            ChoicesGridList.UseFixedRowCount = true;
            ChoicesGridList.FixedRowCount = TrueFalseChoiceCount;
            ChoicesGridList.AllowDragDrop = false;
        }
    }
}
