/*
 * The results variant of the story grid: it takes a Story's scenes and builds
 * GridListResultsSceneTranslator groups, so each row edits result inclusion and weight rather than
 * question membership.
 */
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms;

namespace ElbeLia.UI.Interaction.FormView
{
    public sealed class GridListStoryResultsTranslator : GridListStoryQuizzingTranslator
    {
        public GridListStoryResultsTranslator(Story story, IQuiz quiz) : base(story.Scenes, quiz)
        {

        }

        protected override IGridListGroup CreateSceneGroup(IScene scene)
        {
            // Scenes without another quiz's results slides produce no items and are dropped.
            var translator = new GridListResultsSceneTranslator(scene, quiz);
            if (translator.GridListItems.Length > 0)
                return translator;
            return null;
        }

        public override void SaveData()
        {
            foreach (GridListResultsSceneTranslator tran in this.GridListGroups)
            {
                tran.SaveData();
            }
        }
    }
}
