/*
 * Shows the slides whose interaction is a results interaction tied to a quiz other than the
 * current one, so the current quiz can include them as weighted results. Each accepted slide
 * becomes a GridListResultsSlideTranslator, and SaveData hands the grid's edits to every such row.
 */
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;

namespace ElbeLia.UI.Interaction.FormView
{
    public sealed class GridListResultsSceneTranslator : GridListSceneQuizzingTranslator
    {
        public GridListResultsSceneTranslator(IScene scene, IQuiz quiz) : base(scene, quiz)
        {

        }

        /// <summary>
        /// A slide is accepted only if it is a storyline slide and its interaction is a results
        /// interaction whose quiz differs from this.quiz; results slides of this same quiz and
        /// question slides are rejected.
        /// </summary>
        protected override bool ShouldIncludeSlide(ISlide slide)
        {
            var baseslide = slide as IStorylineSlideBase;
            if (baseslide != null)
            {
                var res = baseslide.GetInteraction() as IResultsInteraction;
                if (res != null && res.GetQuiz() != this.quiz)
                    return true;
            }
            return false;
        }

        protected override IGridListItem CreateSlideItem(ISlide slide)
        {
            return new GridListResultsSlideTranslator(slide, this.quiz);
        }

        public override void SaveData()
        {
            // The cast holds for the items built by CreateSlideItem above; base SaveData is not
            // called, so question-ID membership is left untouched here.
            foreach (GridListResultsSlideTranslator xx in this.GridListItems)
            {
                xx.SaveData();
            }
        }
    }
}
