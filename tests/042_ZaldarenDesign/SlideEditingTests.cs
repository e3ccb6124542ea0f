using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Player;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// Editing a slide in the program's slide view: the timeline follows the slide shown, a slide's
    /// transition is published, and a line keeps the direction it was drawn in.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class SlideEditingTests
    {
        private readonly ProductContainerFixture fixture;

        public SlideEditingTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The slide view hands its slide to the timeline: its time manager is the slide's.
        [Fact]
        public void TheTimelineShowsTheSlideOfTheSlideView()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var service = ProjectFile.TimelineService;
                Assert.Same(slide, service.TimeManagerController);
                Assert.Same(slide, service.TimeManager.TimeManagerController);
            }, slideView: true);
        }

        // A slide given a transition (as the transitions tab does) publishes it with its player slide.
        [Fact]
        public void APublishedSlideCarriesItsTransition()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = (Zaldaren.Design.Slide)file.Story.Scenes.SelectMany(s => s.Slides).Single();
                slide.Transition = TransitionCreator.CreateTransition(SlideTransition.Push);
                var folder = Path.Combine(Path.GetTempPath(), "transition-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                try
                {
                    var writer = PlayerWriter.Create(folder, new PlayerWriterSettings(new List<string>(), file.Story.PlayerPublishSettings.ContentName)
                    {
                        PublishType = PlayerWriterType.Publish,
                    });
                    writer.ContentProvider = file.Story;

                    var published = slide.GetSlideObject(writer);

                    Assert.Equal((int)Zaldaren.Bridgewater.Player.Actions.eTransType.tween, published.TransitionType);
                    Assert.Equal(published.ShowAnimationId, Assert.Single(published.Animations).Id);
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            });
        }

        // The line tool: a line drawn from bottom left to top right runs that way (its rectangle is
        // flipped upwards), not from top left to bottom right.
        [Fact]
        public void ALineDrawnUpToTheRightKeepsItsDirection()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                file.Story.SetDefaultShapeAppearance("Line", new Zaldaren.Design.Appearance());
                var command = Command.GetCommand<NewLineCommand>();
                command.Update();
                command.Execute(Array.Empty<object>());
                Application.DoEvents();

                var line = window.Stage.CompleteAdd(new[] { new PointF(10, 70), new PointF(110, 20) });

                Assert.Equal(new RectangleF(10, 70, 100, -50), line.Location);
            });
        }
    }
}
