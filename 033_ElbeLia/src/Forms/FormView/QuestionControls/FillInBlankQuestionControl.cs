using ElbeLia.Shapes;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// The text-entry question of a question slide: the acceptable answers grid of the free-form
    /// text entry, with the question text shown and the answer field being the question's own.
    /// Surveys show it as a short-answer question.
    /// </summary>
    public class FillInBlankQuestionControl : FreeFormTextEntryQuestionControl
    {
        public FillInBlankQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            PanelTopHidden.Show();
        }

        public override string DisplayName => InteractionData.IsSurvey
            ? Resources.ShortAnswer
            : Resources.FillInTheBlankQuestion;

        protected override string ValidationChoiceCountMessage => InteractionData.IsSurvey
            ? base.ValidationChoiceCountMessage
            : Resources.FillInBlankMustHaveOneAnswerSpecified;

        /// <summary>
        /// The question carries its own text entry field, so no slide field is picked.
        /// </summary>
        protected override bool FieldToEvaluateVisible => false;
    }
}
