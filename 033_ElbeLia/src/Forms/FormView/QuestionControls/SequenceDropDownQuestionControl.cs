using ElbeLia.Shapes;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// The drop-down form of the sequence question; surveys show it as a ranking question.
    /// </summary>
    public sealed class SequenceDropDownQuestionControl : SequenceDragDropQuestionControl
    {
        public SequenceDropDownQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
        }

        public override string DisplayName => InteractionData.IsSurvey
            ? Resources.RankingDropDownQuestion
            : Resources.SequenceDropDownQuestion;
    }
}
