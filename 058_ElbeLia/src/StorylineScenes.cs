using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia
{
    /// <summary>
    /// The scenes of a story.
    /// </summary>
    [Serializable]
    public class StorylineScenes : Scenes
    {
        public StorylineScenes(Story story) : base(story)
        {
        }

        public StorylineScenes(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        protected StorylineScenes(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>A story's new scene is a simulation scene.</summary>
        protected override IScene CreateSceneInstance() => exSceneFactory.CreateScene();

        protected override IScene CreateChildItem(XElement xelement, IXContext context) => exSceneFactory.CreateScene(xelement, context);

        /// <summary>The story that holds the scenes.</summary>
        public Story Story => Project as Story;
    }
}
