/*
 * Story-level translator that makes every scene group a quiz-membership group sharing one quiz,
 * and saves all of them through SaveData.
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
using Zaldaren.Design.Publish;

namespace ElbeLia.Forms.FormView.GridListTranslators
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
            return new GridListSceneQuizzingTranslator(scene, quiz);
        }

		/// <summary>
		/// Reading GridListGroups builds the groups if none exist yet. The cast holds because
		/// CreateSceneGroup here returns quizzing groups.
		/// </summary>
		public virtual void SaveData()
		{
            foreach (GridListSceneQuizzingTranslator igt in GridListGroups)
            {
                igt.SaveData();
            }
        }
	}
}
