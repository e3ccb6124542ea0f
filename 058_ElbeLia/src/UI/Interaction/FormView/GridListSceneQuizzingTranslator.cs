/*
 * Groups one scene's question slides into a grid section for a quiz, with each row being a
 * GridListSlideQuizzingTranslator that shares the same quiz. SaveData walks the rows and lets each
 * row add or remove its slide from the quiz, and Randomize is fixed to false for this view.
 */
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;

namespace ElbeLia.UI.Interaction.FormView
{
    public class GridListSceneQuizzingTranslator : GridListSceneTranslator
    {
        protected IQuiz quiz;

        public GridListSceneQuizzingTranslator(IScene scene, IQuiz quiz) : base(scene)
        {
            this.quiz = quiz;
        }

        public virtual void SaveData()
        {
            // The cast relies on the rows being created by CreateSlideItem, which derived classes
            // may override with a subtype.
            foreach (GridListSlideQuizzingTranslator itm in this.GridListItems)
            {
                itm.SaveData();
            }
        }

        protected override IGridListItem CreateSlideItem(ISlide slide)
        {
            return new GridListSlideQuizzingTranslator(slide, quiz);
        }

        protected override bool ShouldIncludeSlide(ISlide slide)
        {
            var baseslide = slide as IStorylineSlideBase;
            if (baseslide != null)
            {
                var res = baseslide.GetInteraction();
                // Accepts storyline slides whose interaction exists and is not a results
                // interaction, or any question bank slide even without an interaction.
                return (res != null && !(res is IResultsInteraction)) || (baseslide is IQuestionBankSlide);
            }
            return false;
        }

        public override bool Randomize
        {
            get
            {
                // Always reports false, whatever is assigned; the setter still passes the value on
                // to the base.
                return false;
            }
            set
            {
                base.Randomize = value;
            }
        }
    }
}
