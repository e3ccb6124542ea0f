/*
 * Story-level translator for a quiz's results slides. It lists the scenes of the given story and
 * turns each one into a results scene group that shares the quiz.
 */
using Zaldaren.Windows.Forms;
using ElbeLia.Quiz;
using Zaldaren.Dialogs;
using Zaldaren.Properties;
using ElbeLia.Forms;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Design;
using ElbeLia.Forms.FormView.GridListTranslators;
using Zaldaren.Design.Publish;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    public sealed class GridListStoryResultsTranslator : GridListStoryQuizzingTranslator
    {
        public GridListStoryResultsTranslator(Story story, IQuiz quiz) : base(story.Scenes, quiz)
        {
        }

        protected override IGridListGroup CreateSceneGroup(IScene scene)
        {
            return new GridListResultsSceneTranslator(scene, quiz);
        }

        /// <summary>
        /// Each group here is a results scene group, and its SaveData writes the results settings
        /// of its rows into the quiz.
        /// </summary>
        public override void SaveData()
        {
            foreach (GridListResultsSceneTranslator igt in GridListGroups)
            {
                igt.SaveData();
            }
        }
    }
}
