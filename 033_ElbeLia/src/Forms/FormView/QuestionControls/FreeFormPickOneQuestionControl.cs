using ElbeLia.Shapes;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// A free-form question where the learner picks one of the slide's shapes.
    /// </summary>
    public sealed class FreeFormPickOneQuestionControl : FreeFormQuestionControlBase
    {
        public FreeFormPickOneQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
        }

        public override string DisplayName => Resources.PickOneQuestion;
    }
}
