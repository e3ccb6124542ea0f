/*
 * Scene group for editing which question slides belong to a quiz. It keeps the quiz, lists
 * question rows as GridListSlideQuizzingTranslator items, and SaveData hands the save to each row.
 */
using Zaldaren.Dialogs;
using Zaldaren.Properties;
using ElbeLia.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Publish;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    public class GridListSceneQuizzingTranslator : GridListSceneTranslator
    {
        protected IQuiz quiz;

        public GridListSceneQuizzingTranslator(IScene scene, IQuiz quiz) : base(scene)
        {
            this.quiz = quiz;
        }

        /// <summary>
        /// The getter always reports false. The setter forwards to the base, whose setter does
        /// nothing.
        /// </summary>
        public override bool Randomize
        {
            get
            {
                return false;
            }

            set
            {
                base.Randomize = value;
            }
        }

        public virtual void SaveData()
        {
            foreach (GridListSlideQuizzingTranslator gst in GridListItems)
            {
                gst.SaveData();
            }
        }

        protected override IGridListItem CreateSlideItem(ISlide slide)
        {
            return new GridListSlideQuizzingTranslator(slide, quiz);
        }

        /// <summary>
        /// Takes storyline slides that carry an interaction other than a results interaction. It
        /// also takes question bank slides, even ones without an interaction. Non-storyline slides
        /// are never taken.
        /// </summary>
        protected override bool ShouldIncludeSlide(ISlide slide)
        {
            if (slide is IStorylineSlideBase sb)
            {
                IInteractionBaseShape ibs = sb.GetInteraction();
                return (ibs != null && !(ibs is IResultsInteraction)) || sb is IQuestionBankSlide;
            }

            return false;
        }
    }
}
