using System.Linq;
using ElbeLia;
using ElbeLia.Slides;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class InsertFromContentLibraryTests
    {
        private readonly ProductContainerFixture fixture;

        public InsertFromContentLibraryTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The content library's insert commands hand the browser the templates the story already
        // uses: each template its slides came from, once; slides from no template add nothing.
        [Fact]
        public void TheStoryNamesEachTemplateItsSlidesCameFromOnce()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    for (var i = 0; i < 4; i++)
                    {
                        command.Update();
                        command.Execute(System.Array.Empty<object>());
                    }

                    var slides = file.Story.Scenes.SelectMany(s => s.Slides).Cast<IStorylineSlideBase>().ToList();
                    Assert.Equal(4, slides.Count);
                    slides[0].ContentLibraryTemplateId = "template-a";
                    slides[1].ContentLibraryTemplateId = "template-a";
                    slides[2].ContentLibraryTemplateId = "template-b";

                    Assert.Equal(new[] { "template-a", "template-b" }, file.Story.InUseTemplates.OrderBy(id => id));
                    file.Close();
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
