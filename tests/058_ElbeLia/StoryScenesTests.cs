using System.Xml.Linq;
using ElbeLia;
using Xunit;
using Zaldaren.Design.Document;

namespace Zaldaren.Tests.Authoring
{
    public sealed class StoryScenesTests
    {
        // A story's scene written to its saved list and read back through the story's scene list
        // (exSceneFactory) is again a simulation scene, the same scene.
        [Fact]
        public void AStorysSavedSceneIsReadBackAsASimulationScene()
        {
            var scene = exSceneFactory.CreateScene();
            var saved = new XElement("sceneLst", ((Zaldaren.Runtime.Serialization.IXElementCreator)scene).CreateXElement(new EmptyWriter()));

            using (var context = new EmptyStreamingContext())
            {
                var read = Assert.Single(new StorylineScenes(saved, context));
                Assert.IsType<SimulationScene>(read);
                Assert.Equal(scene.Guid, read.Guid);
            }
        }
    }
}
