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
    /// Editing a slide in the program's slide view: text typed on the stage goes into the slide
    /// view's in-place editor over the text box and back to the shape, the ribbon's text commands
    /// act on the edited text, the timeline follows the slide shown, a slide's transition is
    /// published, Replace Fonts reaches the whole story, and a line keeps the direction it was drawn in.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class SlideEditingTests
    {
        private readonly ProductContainerFixture fixture;

        public SlideEditingTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The text box tool, a box drawn on the stage (the tool is disarmed after it), characters
        // typed on the stage: the editor opens over the box with them and is the formatter's editor;
        // Bold makes the selected text bold and the slide number goes in at the caret; the commit
        // hands the text back to the shape and closes the editor. Replace Fonts then changes the
        // text's font across the story.
        [Fact]
        public void TextTypedIntoANewTextBoxIsFormattedByTheRibbonAndGoesBackToTheShape()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var view = window.SlideView;
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var add = Command.GetCommand<NewTextBoxCommand>();
                add.Update();
                Assert.True(add.Enabled, $"view {Command.View}, slide {ProjectProvider.CurrentSlideBase != null}, editable {ProjectFile.CanEditSlide}");
                add.Execute(Array.Empty<object>());
                var textBox = Assert.IsAssignableFrom<ITextBox>(window.Stage.CompleteAdd(new[] { new PointF(20, 20), new PointF(320, 80) }));
                Assert.False(window.Stage.IsAdding);
                Assert.False(add.Checked);

                foreach (var c in "Hello")
                {
                    Type(window.Stage, c);
                }

                var editor = view.InplaceEditor;
                Assert.Same(textBox, editor.Shape);
                Assert.Same(editor, FormatterContext.TextEditor);
                Assert.True(editor.Control.Control.Visible);
                Assert.Equal("Hello", editor.Control.Document.Text);

                editor.Control.SelectAll();
                var bold = Command.GetCommand<RibbonFontBoldCommand>();
                bold.Update();
                Assert.True(bold.Enabled);
                bold.Execute(Array.Empty<object>());
                Assert.True(editor.Control.Document.Selection.Font.Bold);

                // The slide number goes into the edited text while the editor's pane shows.
                window.Show();
                Command.View = Views.Slide;
                editor.Control.Select(5, 0);
                var slideNumber = Command.GetCommand<ElbeLia.Commands.SlideNumberCommands.RibbonInsertSlideNumberMenuCommand>();
                slideNumber.Update();
                Assert.True(slideNumber.Enabled);
                slideNumber.Execute(Array.Empty<object>());
                Assert.StartsWith("Hello", editor.Control.Document.Text);
                Assert.True(editor.Control.Document.Text.Length > 5);
                var typed = editor.Control.Document.Text;

                view.Commit();
                Assert.Null(editor.Shape);
                Assert.Null(FormatterContext.TextEditor);
                Assert.False(editor.Control.Control.Visible);
                Assert.Equal(typed, textBox.PlainText);
                Assert.Equal(typed, TextEditor.GetPlainText(textBox.EditText));

                var fonts = Assert.IsAssignableFrom<IFontSourceProvider>(ProjectFile.Current.Project).FontSource;
                var font = fonts.GetFontFaces().First();
                fonts.ReplaceFont(font, "Georgia");
                Assert.Contains("Georgia", fonts.GetFontFaces());
                Assert.DoesNotContain(font, fonts.GetFontFaces());
                Assert.Equal(typed, TextEditor.GetPlainText(textBox.EditText));
            }, slideView: true);
        }

        // The slide view hands its slide to the timeline (its time manager is the slide's), and C in the timeline adds a cue point at the playhead to the slide's time manager.
        [Fact]
        public void TheTimelineShowsTheSlideOfTheSlideViewAndCAddsACuePoint()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                CommandTests.AddPicture(slide, new RectangleF(10, 10, 40, 30));
                var service = ProjectFile.TimelineService;
                Assert.Same(slide, service.TimeManagerController);
                Assert.Same(slide, service.TimeManager.TimeManagerController);

                using (var timeline = new Zaldaren.Timeline.View.Timeline(new ElbeLia.CommandLineTimelineServiceProvider()) { TimelineService = service })
                {
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(timeline.TimelineTable, new object[] { new KeyEventArgs(Keys.C) });
                }

                Assert.Equal(1, service.TimeManager.TimelineCuePoints.Count);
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

        private static void Type(Stage stage, char c) =>
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(stage, new object[] { new KeyPressEventArgs(c) });
    }
}
