using System;
using System.Drawing;
using System.Linq;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TabOrder;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The story model as the authoring program edits it: a new story with a slide, pictures made
    /// as the insert picture command makes them, ordered for tabbing.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class StoryModelTests
    {
        private readonly ProductContainerFixture fixture;

        public StoryModelTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A slide with no tab order set tabs from top to bottom, then left to right.
        [Fact]
        public void TheTabOrderOfASlideRunsTopToBottomThenLeftToRight()
        {
            WithStory(fixture, (file, slide) =>
            {
                var right = AddPicture(slide, new RectangleF(300, 20, 50, 50));
                var below = AddPicture(slide, new RectangleF(10, 200, 50, 50));
                var left = AddPicture(slide, new RectangleF(10, 20, 50, 50));

                var ordered = TabOrderShapeSorter.GetOrderedShapes((ITabOrderedObjectContainer)slide);

                Assert.Equal(new[] { left, right, below }, ordered.Select(shape => shape.GetShape()));
            });
        }

        internal static Picture AddPicture(ISlideBase slide, RectangleF location)
        {
            using (var image = new Bitmap(40, 30))
            {
                var picture = ShapeFactory.Create<Picture>(shape => shape.Initialize(slide, image));
                picture.Location = location;
                return picture;
            }
        }

        internal static ISlide AddSlide(StoryFile file)
        {
            var before = file.Story.Scenes.SelectMany(scene => scene.Slides).ToList();
            var command = new ElbeLia.Commands.NewSlideCommand();
            command.Update();
            command.Execute(Array.Empty<object>());
            return file.Story.Scenes.SelectMany(scene => scene.Slides).Except(before).Single();
        }

        // A new story with one slide, made as the program makes it, current while the test runs.
        internal static void WithStory(ProductContainerFixture fixture, Action<StoryFile, ISlide> test, Action<ContainerBuilder> register = null)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(builder =>
                   {
                       CreateStoryTests.RegisterProgramModules(builder, fixture);
                       builder.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
                       builder.RegisterType<Zaldaren.Windows.Forms.WaitCursorWrapper>().SingleInstance().AsImplementedInterfaces();
                       // The program's text engine, which shapes holding text measure with.
                       builder.RegisterModule<Zaldaren.Text.Forms.Module>();
                       register?.Invoke(builder);
                   }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var savedFactory = Zaldaren.Design.Instances.ClassFactory;
                var savedTimelineFactory = Zaldaren.Timeline.Model.Instances.ClassFactory;
                try
                {
                    // As the program's module sets the story's class factory, and the program the
                    // editor's slide timeline.
                    var factory = new exClassFactory();
                    Zaldaren.Design.Instances.ClassFactory = factory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = factory;
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    var file = new StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var slide = AddSlide(file);
                    ProjectProvider.CurrentSlide = slide;
                    test(file, slide);
                    file.Close();
                }
                finally
                {
                    Zaldaren.Design.Instances.ClassFactory = savedFactory;
                    Zaldaren.Timeline.Model.Instances.ClassFactory = savedTimelineFactory;
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
