/*
 * Scene list for a Quizmaker story, built empty for a story or from XML. On load it hands every
 * child element to exSceneFactory.CreateScene, so the factory, not this class, decides which scene
 * type each element becomes.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;
using ElbeLia.Quizmaker.Project;

namespace ElbeLia.Quizmaker
{
    [Serializable]
    public class QuizmakerScenes : StorylineScenes
    {
        public QuizmakerScenes(Story Story) : base(Story)
        {

        }
        
        public QuizmakerScenes(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", error: true)]
        internal QuizmakerScenes(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override IScene CreateChildItem(XElement xelement, IXContext context)
        {
            return exSceneFactory.CreateScene(xelement, context);
        }
    }
}
