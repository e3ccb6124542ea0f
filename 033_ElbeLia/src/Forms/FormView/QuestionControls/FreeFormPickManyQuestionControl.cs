using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    /// <summary>
    /// A free-form question where the learner picks several of the slide's shapes, so more than
    /// one can be marked correct.
    /// </summary>
    public sealed class FreeFormPickManyQuestionControl : FreeFormQuestionControlBase
    {
        public FreeFormPickManyQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
        }

        public override string DisplayName => Resources.PickManyQuestion;

        protected override void InitGridList()
        {
            base.InitGridList();
            ColumnCorrect.DisplayType = GridListItemDisplayType.Checkbox;
        }
    }
}
