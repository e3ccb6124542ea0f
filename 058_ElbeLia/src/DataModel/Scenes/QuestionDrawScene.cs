/*
 * Defines a question draw scene whose name is fixed to a constant and which is left out of
 * translation export. Assigning Name has no effect, so every instance reports the same name.
 */
using System;
using System.Runtime.Serialization;
using ElbeLia.DataModel.Storyline;
using ElbeLia.Quiz;
using Zaldaren.DataModel.Storyline.Quiz;

namespace ElbeLia.DataModel.Scenes
{
    [Serializable]
    public sealed class QuestionDrawScene : SimulationScene<QuestionDrawSceneModel>, Quizmaker.Project.IQuestionDrawScene
    {
        #region Properties

        public override bool ExportNameForTranslation => false;

        /// <summary>
        /// Value returned by Name for every instance.
        /// </summary>
        const string LegacyQuestionDrawSceneName = "QuestionDrawScene";

        public override string Name
        {
            get
            {
                return LegacyQuestionDrawSceneName;
            }
            // The value is discarded, so renaming code cannot change this scene's name.
            set
            {
            }
        }

        #endregion

        #region Constructor

        public QuestionDrawScene() : base(new QuestionDrawSceneModel())
        {
        }

        public QuestionDrawScene(QuestionDrawSceneModel model) : base(model)
        {
        }

        #endregion

        #region Serialization

        public QuestionDrawScene(SerializationInfo info, StreamingContext streamingContext) : base(info, streamingContext)
        {
        }

        #endregion

    }
}
