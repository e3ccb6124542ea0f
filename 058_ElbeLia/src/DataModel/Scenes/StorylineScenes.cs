/*
 * Scene collection for a story. It builds each scene through a scene factory, makes every newly
 * inserted scene the current one, and leaves out scenes rejected by the save filter when writing.
 * The generic base carries the shared logic, and the sealed class fixes the model type to
 * StorylineScenesModel.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Scenes;
using Zaldaren.DataModel.Storyline.Scenes;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.Runtime.Serialization;
using Autofac;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.DataModel.Scenes
{
    /// <summary>
    /// A collection of <see cref="IScene"/>
    /// </summary>
    [Serializable]
    public sealed class StorylineScenes : StorylineScenes<StorylineScenesModel>
    {
        /// <summary>
        /// Starts the collection with a new, empty model.
        /// </summary>
        public StorylineScenes(IProject story) : base(story, new StorylineScenesModel()) { }
        public StorylineScenes(IProject story, StorylineScenesModel model) : base(story, model) { }
        public StorylineScenes(StorylineScenesModel model) : base(model) { }
        private StorylineScenes(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// A collection of <see cref="IScene"/>.
    /// </summary>
    [Serializable]
    public abstract class StorylineScenes<TModel> : Scenes<TModel, SimulationSceneModel, MovieSlidesModel> where TModel : StorylineScenesModel, new()
    {
        /// <summary>
        /// Gets or sets the story.
        /// </summary>
        /// <value>The story.</value>
        public Story Story
        {
            // Reading Story throws InvalidCastException if Project is not a Story; StoryFile
            // depends on this getter.
            get { return (Story)Project; }
            set { Project = value; }
        }

        public StoryFile StoryFile
        {
            get { return Story.StoryFile; }
        }

        protected override IScene CreateSceneInstance()
        {
            // The factory gets a null callback, so nothing runs on the new scene after creation.
            return exSceneFactory.CreateScene((Action<IScene>)null);
        }

        /// <summary>
        /// Each child model is wrapped by the factory rather than constructed here.
        /// </summary>
        protected override IScene CreateChildItem(SimulationSceneModel model)
        {
            return exSceneFactory.CreateScene(model);
        }

        protected override void OnInsertComplete(int index, IScene value)
        {
            base.OnInsertComplete(index, value);
        
            // This runs after the base insert finishes, so the inserted scene becomes the current
            // scene only once it is already in the list.
            ProjectProvider.CurrentScene = value;
        }

        protected override List<IScene> GetListToPersist(IXWriter writer)
        {
            ISaveFilter saveFilter = ContainerFactoryBase.Container.Resolve<ISaveFilter>();

            // Scenes the filter rejects are left out of the written list. The filter is resolved
            // from the container on each save.
            return base.GetListToPersist(writer).Where(saveFilter.IsIncluded).ToList();
        }

        /// <summary>
        /// Nothing happens here, so calling it has no effect.
        /// </summary>
        public void InitializeScenes()
        {
        }

        #region Object Creation and Disposal

        protected StorylineScenes(IProject story, TModel model) : base(story, model) { }
        protected StorylineScenes(TModel model) : base(model) { }
        protected StorylineScenes(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
}
