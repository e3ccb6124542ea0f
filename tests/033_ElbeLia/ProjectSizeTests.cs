using System.Drawing;
using System.Linq;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.AuthoringForms
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class ProjectSizeTests
    {
        private readonly ProductContainerFixture fixture;

        public ProjectSizeTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The story size dialog's resize, without scaling: a larger story fills (its slides record the
        // resize with the fill anchor), a smaller one crops.
        [Fact]
        public void TheStorySizeDialogResizesTheStoryAndItsSlides()
        {
            Size original = Size.Empty, grown = Size.Empty, shrunk = Size.Empty, recorded = Size.Empty;
            ResizeMode growMode = default, shrinkMode = default;
            // The dialog's wait cursor is WinForms work: the whole story lives on the UI thread.
            WindowsFormsThread.Context.Send(_ =>
            {
                var saved = ContainerFactoryBase.Container;
                _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                using (var scope = fixture.Container.BeginLifetimeScope(b => AuthoringStart.CreateStoryTests.RegisterProgramModules(b, fixture)))
                {
                    ContainerFactoryBase.UpdateContainerForTests(scope);
                    try
                    {
                        var file = new ElbeLia.StoryFile();
                        ProjectFile.Current = file;
                        file.Create(null);
                        var command = new ElbeLia.Commands.NewSlideCommand();
                        command.Update();
                        command.Execute(System.Array.Empty<object>());
                        var story = file.Story;
                        var slide = story.Scenes.SelectMany(s => s.Slides).Single();
                        var size = original = story.Size;

                        var larger = new Size(size.Width + 200, size.Height + 100);
                        ElbeLia.Forms.ProjectSize.SimpleProjectSizeForm.ResizeStory(story, larger, false, new Rectangle(Point.Empty, larger));
                        grown = story.Size;
                        growMode = slide.ResizeCalculator.Mode;
                        recorded = ((ResizeCalculator)slide.ResizeCalculator).CurrentSize;

                        ElbeLia.Forms.ProjectSize.SimpleProjectSizeForm.ResizeStory(story, size, false, new Rectangle(Point.Empty, size));
                        shrunk = story.Size;
                        shrinkMode = slide.ResizeCalculator.Mode;
                        file.Close();
                    }
                    finally
                    {
                        ContainerFactoryBase.UpdateContainerForTests(saved);
                    }
                }
            }, null);

            Assert.Equal(new Size(original.Width + 200, original.Height + 100), grown);
            Assert.Equal(grown, recorded);
            Assert.Equal(original, shrunk);
            Assert.Equal(ResizeMode.Fill, growMode);
            Assert.Equal(ResizeMode.Crop, shrinkMode);
        }
    }
}
