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
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Timer = System.Windows.Forms.Timer;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// Editing a slide in the program's slide view: the timeline follows the slide shown, a slide's
    /// transition is published, a line keeps the direction it was drawn in, a tool adds one shape,
    /// a clicked marker is centred on the click, and spelling runs without the shared proofing folder.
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

        // The C key pressed in the slide view's timeline (as the program's slide view makes it) adds
        // a cue point to the slide at the playhead.
        [Fact]
        public void TheCKeyInTheTimelineAddsACuePoint()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                using (var timeline = new ElbeLia.Timeline.exTimeline(window.SlideView) { TimelineService = ProjectFile.TimelineService })
                {
                    var cuePoints = ProjectFile.TimelineService.TimeManager.TimelineCuePoints;
                    Assert.Empty(cuePoints);
                    var key = Message.Create(timeline.TimelineTable.Handle, 0x0100 /* WM_KEYDOWN */, (IntPtr)Keys.C, IntPtr.Zero);
                    typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(timeline.TimelineTable, new object[] { key });

                    Assert.Equal(ProjectFile.TimelineService.CurrentTime, Assert.Single(cuePoints).PaintTime);
                }
            }, slideView: true);
        }

        // The slide view's timeline (as the program's slide view makes it) opens the program's menu:
        // for a selected sound it offers change audio and the captions items. (A video can't be made
        // under Mono, see the README; its change video item is added the same way.)
        [Fact]
        public void TheTimelineMenuOffersChangeAudioAndCaptionsForASound()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                using (var timeline = new ElbeLia.Timeline.exTimeline(window.SlideView) { TimelineService = ProjectFile.TimelineService })
                {
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    ShapeFactory.Create<ElbeLia.Shapes.CompositeSound>(shape => shape.Initialize(slide)).SelectOnly(ShapeSelectionReason.Added);

                    var items = timeline.TimelineTable.CreateTimeLayerContextMenu().Menu.Items.OfType<RibbonMenuItem>().ToList();

                    Assert.Contains(items, item => item.Command is CaptionsContextMenuCommand && item.Items.Count > 0);
                    var changeAudio = Command.GetCommand<ChangeAudioContextMenuCommand>().SubCommands.Select(sub => sub.Item1);
                    Assert.Contains(items, item => item.Items.OfType<RibbonMenu>().Any(menu => menu.Items.OfType<RibbonMenuItem>().Select(sub => sub.Command).SequenceEqual(changeAudio)));
                }
            }, slideView: true);
        }

        // Align to playhead moves the selected object's start to the playhead.
        [Fact]
        public void AlignToPlayheadMovesTheSelectedObjectsStartToThePlayhead()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                // The slide view's timeline, as the program's slide view holds it (that view stops
                // under Mono at WPF's dispatcher).
                var timeline = new ElbeLia.Timeline.exTimeline(window.SlideView) { TimelineService = ProjectFile.TimelineService };
                using (var presenter = new ElbeLia.Timeline.Presenter.exTimelinePresenter(timeline, ProjectFile.TimelineService, null))
                {
                    typeof(SlideView).GetField("timeline", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(window.SlideView, presenter);
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    var picture = CommandTests.AddPicture(slide, new RectangleF(10, 10, 40, 30));
                    picture.SelectOnly(ShapeSelectionReason.Added);
                    Assert.Equal(0, picture.StartTime);
                    ProjectFile.TimelineService.CurrentTime = 2000;

                    var align = Command.GetCommand<AlignToPlayheadCommand>();
                    align.Update();
                    Assert.True(align.Enabled);
                    align.Execute(Array.Empty<object>());

                    Assert.Equal(2000, picture.StartTime);
                }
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

        // The text entry tool (armed as the text box tool is, to keep adding) adds one field and is
        // disarmed: its button unchecks and the stage's next drop adds nothing.
        [Fact]
        public void TheTextEntryToolIsDisarmedAfterOneAdd()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var command = Command.GetCommand<ElbeLia.Commands.RibbonTextEntryCommand>();
                command.Update();
                command.Execute(Array.Empty<object>());
                Assert.True(command.Checked);

                var field = window.Stage.CompleteAdd(new[] { new PointF(10, 20), new PointF(210, 60) });

                Assert.IsAssignableFrom<ElbeLia.Shapes.Controls.TextEntry>(field);
                Assert.False(command.Checked);
                Assert.False(window.Stage.IsAdding);
                Assert.Null(window.Stage.CompleteAdd(new[] { new PointF(300, 20), new PointF(400, 60) }));
                Assert.Same(field, Assert.Single(slide.Shapes));
            });
        }

        // A marker chosen in the ribbon's marker gallery and placed by a click on the stage is
        // centred on the click.
        [Fact]
        public void AMarkerPlacedByAClickIsCentredOnIt()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                file.Story.SetDefaultShapeAppearance(MarkerShape.MarkerKeyName, new Zaldaren.Design.Appearance());
                file.Story.SetDefaultShapeAppearance(MarkerShape.LabelKeyName, new Zaldaren.Design.Appearance());
                var popup = (Zaldaren.Windows.Forms.Ribbon.RibbonPopup)Command.GetCommand<ElbeLia.Commands.RibbonMarkerCommand>().Popup;
                popup.OnActivatePopup(false);
                popup.Items.OfType<RibbonPopupGallery>().Single().Items.OfType<ElbeLia.Ribbon.Popups.MarkerGalleryButton>().First().PerformActivate();
                Application.DoEvents();

                var marker = window.Stage.CompleteAdd(new[] { new PointF(300, 200), new PointF(300, 200) });

                Assert.IsAssignableFrom<IMarkerShape>(marker);
                Assert.Equal(new PointF(300, 200), new PointF(marker.Location.X + marker.Location.Width / 2, marker.Location.Y + marker.Location.Height / 2));
            });
        }

        // Spelling (F7, the ribbon's Spelling button) checks the story with the spelling engine's
        // dictionaries where the shared proofing folder is not installed, and tells that the
        // check is complete.
        [Fact]
        public void SpellingChecksTheStoryWithoutTheSharedProofingFolder()
        {
            Assert.False(Directory.Exists(Zaldaren.Windows.Forms.Spelling.SpellChecker.ProofPath));
            string told = null;
            CommandTests.InStory(fixture, (file, window) =>
            {
                using (var user = new Timer { Interval = 500 })
                {
                    user.Tick += (sender, e) =>
                    {
                        if (Application.OpenForms.OfType<MetroMessageBox>().FirstOrDefault(box => box.Visible) is { } box)
                        {
                            told = box.MessageText;
                            box.ResultButtons.Single().PerformClick();
                        }
                    };
                    user.Start();
                    var command = Command.GetCommand<RibbonSpellingCommand>();
                    command.Update();
                    Assert.True(command.Enabled);
                    command.Execute(Array.Empty<object>());
                }
            });

            Assert.Equal(Zaldaren.Windows.Forms.Properties.Resources.SpellingCheckIsComplete, told);
        }
    }
}
