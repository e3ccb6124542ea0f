/*
 * Builds one grid group per scene for a quiz, using GridListSceneQuizzingTranslator and leaving
 * out scenes that have no matching slides. SaveData passes the save on to every group.
 */
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms;

namespace ElbeLia.UI.Interaction.FormView
{
    public class GridListStoryQuizzingTranslator : GridListStoryTranslator
    {
        protected IQuiz quiz;

        public GridListStoryQuizzingTranslator(IScenes scenes, IQuiz quiz) : base(scenes)
        {
            this.quiz = quiz;
        }

        protected override IGridListGroup CreateSceneGroup(IScene scene)
        {
            var translator = new GridListSceneQuizzingTranslator(scene, quiz);
            // Returning null makes the base skip this scene, so empty scenes get no section.
            if (translator.GridListItems.Length > 0)
                return translator;
            return null;
        }

        public virtual void SaveData()
        {
            // The cast holds for the groups made by CreateSceneGroup; derived classes override
            // both together.
            foreach (GridListSceneQuizzingTranslator tran in this.GridListGroups)
            {
                tran.SaveData();
            }
        }
    }
}
