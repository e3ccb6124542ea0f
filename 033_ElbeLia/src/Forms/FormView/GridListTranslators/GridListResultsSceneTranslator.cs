/*
 * Lists the slides whose interaction is a results interaction, scene by scene, and writes their
 * settings back into a quiz. Each included slide becomes a GridListResultsSlideTranslator, and
 * SaveData passes the save on to every one of them.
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
    public sealed class GridListResultsSceneTranslator : GridListSceneQuizzingTranslator
    {
        public GridListResultsSceneTranslator(IScene scene, IQuiz quiz) : base(scene, quiz)
        {
        }

        /// <summary>
        /// Only storyline slides whose interaction is a results interaction are taken, and only
        /// when that interaction reports a quiz other than the one being edited. Every other slide
        /// is left out.
        /// </summary>
        protected override bool ShouldIncludeSlide(ISlide slide)
        {
            if (slide is IStorylineSlideBase sb)
            {
                if (sb.GetInteraction() is IResultsInteraction sbResult)
                {
                    if (sbResult.GetQuiz() != quiz)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        protected override IGridListItem CreateSlideItem(ISlide slide)
        {
            return new GridListResultsSlideTranslator(slide, quiz);
        }

        /// <summary>
        /// The cast holds because CreateSlideItem here only ever makes results slide rows.
        /// </summary>
        public override void SaveData()
        {
            foreach (GridListResultsSlideTranslator gst in GridListItems)
            {
                gst.SaveData();
            }
        }
    }
}
