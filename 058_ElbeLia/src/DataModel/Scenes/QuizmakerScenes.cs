/*
 * Collects a quiz story's scenes, building each child from its SimulationSceneModel through the
 * scene factory.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using ElbeLia.DataModel.Storyline;
using ElbeLia.Slides.Quiz;
using Zaldaren.DataModel.Storyline.Enums;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.DataModel.Storyline.Scenes;
using ElbeLia.Quiz;

namespace ElbeLia.DataModel.Scenes
{
    [Serializable]
    public sealed class QuizmakerScenes : StorylineScenes<QuizMakerScenesModel>
    {
        public QuizmakerScenes(Story story, QuizMakerScenesModel model) : base(story, model)
        {
        }
        /// <summary>
        /// Builds the collection from the model alone, with no story passed in.
        /// </summary>
        public QuizmakerScenes(QuizMakerScenesModel model) : base(model)
        {
        }

        QuizmakerScenes(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Every child goes through the factory's general CreateScene, whatever the model.
        /// </summary>
        protected override IScene CreateChildItem(SimulationSceneModel model)
        {
            return exSceneFactory.CreateScene(model);
        }
    }
}
