using System.Drawing;
using System.Linq;
using ElbeLia;
using ElbeLia.Shapes;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Authoring
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class MouseCursorShapeTests
    {
        private readonly ProductContainerFixture fixture;

        public MouseCursorShapeTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A cursor put on a slide as the insert-cursor command puts it (a new cursor at its default
        // place, one click, the theme's text cursor), then the story's cursors synced: the shape takes
        // that cursor's hotspot and image, the story keeps a copy of the cursor, and the saved shape
        // is read back through the story's class factory.
        [Fact]
        public void AMouseCursorOnASlideShowsTheStorysCursorAndIsReadBack()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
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
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(System.Array.Empty<object>());
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    var cursors = file.Story.CursorContext;
                    var textCursor = cursors.IBeamCursor;

                    var mouse = ShapeFactory.Create<MouseCursorShape>(shape => shape.Initialize(slide, 0));
                    mouse.SetDefaultPosition();
                    mouse.NumClicks = 1;
                    mouse.CursorID = textCursor.Id;
                    cursors.SyncToProjectCursors();

                    Assert.Same(mouse, Assert.Single(slide.Shapes.OfType<IMouseCursorShape>()));
                    Assert.Equal(textCursor.Hotspot, mouse.Hotspot);
                    Assert.Equal(new Point(slide.Size.Width / 2, slide.Size.Height / 2), mouse.EndPosition);
                    // The first slide has no cursor before it: the cursor does not move.
                    Assert.Equal(MouseStartPositionState.NotSet, mouse.MouseStartPositionState);
                    Assert.Equal(mouse.EndPosition, mouse.StartPosition);
                    using (var image = mouse.GetCursorImage())
                    {
                        Assert.NotNull(image?.Image);
                    }
                    Assert.Equal(textCursor.Id, Assert.Single(cursors.Cursors).Id);

                    var read = Assert.IsType<MouseCursorShape>(factory.CreateInstance(mouse.CreateXElement(new EmptyWriter()), new EmptyStreamingContext()));
                    Assert.Equal(textCursor.Id, read.CursorID);
                    Assert.Equal(1, read.NumClicks);
                    Assert.Equal(mouse.Hotspot, read.Hotspot);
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
