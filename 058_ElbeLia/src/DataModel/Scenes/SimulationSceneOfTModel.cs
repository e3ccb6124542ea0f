/*
 * Base scene for slide-based scenes, holding a scene type and a collapsed flag in its model and
 * reaching its story through the project file. Scene type changes go through undo with apply and
 * read delegates, and a real change notifies the story file. GetScenes adds a prompt scene and a
 * message scene after the base scenes for the player. A nested persistence participant consults
 * the container's save filter, so saving can skip the scene as a whole.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Scenes;
using Zaldaren.Design.Publish;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline;
using Zaldaren.DataModel.Storyline.Scenes;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.Player;
using ElbeLia.SlideNumbers;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Autofac;

namespace ElbeLia.DataModel.Scenes
{
    [Serializable]
    public abstract class SimulationScene<TModel> : Scene<TModel, MovieSlidesModel>, ISimulationScene where TModel : SimulationSceneModel, new()
    {
        /// <summary>
        /// Decides whether this scene is written during XML persistence. Attributes and child
        /// models are never filtered here, and the three writer hooks add nothing.
        /// </summary>
        private sealed class SimulationSceneModelPersistenceParticipant : IModelElementPersistenceParticipant
        {
            private SimulationScene<TModel> Scene { get; }

            /// <summary>
            /// The filter is resolved from the container on each access, so the container must be
            /// built before any save asks about this scene.
            /// </summary>
            private static ISaveFilter SaveFilter
            {
                get { return ContainerFactoryBase.Container.Resolve<ISaveFilter>(); }
            }

            /// <summary>
            /// The model argument is ignored; the decision depends only on the owning scene.
            /// </summary>
            public bool CanPersist(ModelElement model)
            {
                return SaveFilter.IsIncluded(Scene);
            }

            public bool CanPersistAttribute(ModelElement model, ModelAttribute attribute)
            {
                return true;
            }
            
            public bool CanPersistChildModel(ModelElement model, ModelElement childModel, IModelWriterParticipant writerParticipant)
            {
                return true;
            }

            public void Prepare(ModelElement model, IModelWriter writer)
            {
            }

            public void AddContent(ModelElement model, XElement element, IModelWriter writer)
            {
            }

            public void AddManifestFeatureNames(IModelWriterParticipant writerParticipant)
            {
            }

            public SimulationSceneModelPersistenceParticipant(SimulationScene<TModel> scene)
            {
                Scene = scene;
            }
        }

        private static class SerializationConstants
        {
            // Legacy serialization used versions (save files)
            public const string SceneType = "scenetype";
            public const string Collapsed = "collapsed";
        }

        #region Properties

        /// <summary>
        /// True only for SceneType.Quiz, read from the current model value.
        /// </summary>
        public bool IsQuiz
        {
            get { return SceneType == SceneType.Quiz; }
        }
        
        public SceneType SceneType
        {
            get { return Model.SceneType; }
            set
            {
                if (Model.SceneType != value)
                {
                    // The apply and read delegates let undo and redo write the scene type back
                    // through ApplySceneType. Setting an unchanged value registers nothing.
                    this.RegisterUndo(x => ApplySceneType(x), () => ReadSceneType(), value, Properties.CaptureResources.Resources.SceneType);
                }
            }
        }

        /// <summary>
        /// Writes the given value into the model and notifies the story file only when it differs
        /// from the current one. MakeDirty runs in both cases.
        /// </summary>
        private void ApplySceneType(SceneType oldValue)
        {
            bool typeChanged = Model.SceneType != oldValue;
            Model.SceneType = oldValue;

            if (typeChanged)
            {
                StoryFile.NotifySceneTypeChanged(this);
            }

            MakeDirty();
        }

        private SceneType ReadSceneType()
        {
            return Model.SceneType;
        }
        
        public bool Collapsed
        {
            get { return Model.Collapsed; }
            // Collapsed writes the model directly, with no undo step and no dirty marking.
            set { Model.Collapsed = value; }
        }

        public StoryFile StoryFile
        {
            // The cast throws InvalidCastException if the project file is not a StoryFile, and
            // Story relies on it.
            get { return (StoryFile)ProjectFile; }
        }
        
        public Story Story
        {
            get { return StoryFile.Story; }
        }
        
        #endregion

        protected override ISlides CreateSlidesInstance(MovieSlidesModel model)
        {
            return new Slides.MovieSlides(this, model);
        }

        /// <summary>
        /// Gets the scenes.
        /// </summary>
        /// <param name="service"></param>
        /// <returns></returns>
        public override IList<IPlayerScene> GetScenes(IPlayerService service)
        {
            // The list order is the base scenes first, then the prompt scene, then the message
            // scene.
            List<IPlayerScene> scenes = new List<IPlayerScene>();

            scenes.AddRange(base.GetScenes(service));

            // Project must implement IPlayerDataProvider, or this cast throws.
            scenes.Add(new PromptScene(((IPlayerDataProvider)Project).PlayerData));

            scenes.Add(ProjectRules.CreateMessageScene(Project.MessageSceneName, Story.QuizManager));

            return scenes;
        }

        #region Object creation and disposal

        internal SimulationScene(TModel model) : base(model)
        {
        }

        protected SimulationScene(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Legacy keys are matched after the base class declines the entry; the first match ends
        /// the chain and returns true.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
                return true;
            
            if (entry.GetSimpleValue(SerializationConstants.SceneType, Model.SceneType))
                return true;
            
            if (entry.GetSimpleValue(SerializationConstants.Collapsed, Model.Collapsed))
                return true;

            return false;
        }

        #region Publish Data

        /// <summary>
        /// Delegates entirely to the static helper, and no state from this scene is used.
        /// </summary>
        public void AssignNumberingData(bwContent content)
        {
            SlideNumberingPublishDataHelper.AssignNumberingData(content);
        }

        #endregion

        #endregion

        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            // A new participant is created on each call, and it holds this scene.
            return new SimulationScene<TModel>.SimulationSceneModelPersistenceParticipant(this);
        }
    }
}
