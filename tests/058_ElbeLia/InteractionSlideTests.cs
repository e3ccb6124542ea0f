using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Authoring
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class InteractionSlideTests
    {
        private readonly ProductContainerFixture fixture;

        public InteractionSlideTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A question's feedback layers get buttons, and a button starts with its Hover, Down,
        // Visited and Disabled states: a shape given a state it lacks (as a trigger naming the state
        // gives it) keeps its own look while its Normal state holds no copy of it yet, and the new
        // state holds its own copy.
        [Fact]
        public void AShapeGivenANewStateKeepsItsLook()
        {
            InStoryWithASlide(slide =>
            {
                var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
                try
                {
                    using (var bitmap = new Bitmap(40, 30))
                    {
                        bitmap.Save(path, ImageFormat.Png);
                    }
                    var picture = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, path));
                    picture.Appearance.GlowSpread = 3;

                    picture.AddStateIfNeeded("Hover");

                    Assert.NotNull(picture.States["Hover"].DefaultShape);
                    Assert.Null(picture.States["Normal"].DefaultShape);
                    Assert.Equal(3, picture.Appearance.GlowSpread);
                }
                finally
                {
                    File.Delete(path);
                }
            });
        }

        private void InStoryWithASlide(Action<ISlide> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterModule<Zaldaren.Text.Forms.Module>();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    ProjectProvider.CurrentSlide = slide;
                    test(slide);
                    file.Close();
                }
                finally
                {
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
