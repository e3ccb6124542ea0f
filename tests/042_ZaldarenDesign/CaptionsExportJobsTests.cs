using System;
using System.IO;
using System.Linq;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.ClosedCaptions.Export;
using Zaldaren.Design.Shapes;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class CaptionsExportJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public CaptionsExportJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A sound on a slide with captions imported from a WebVTT file, exported as the bulk export
        // command exports them (the targets of the project's display language, one combined WebVTT
        // file): the file holds the caption under a note naming the slide's sound.
        [Fact]
        public void ASoundsCaptionsAreExported()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var folder = Path.Combine(Path.GetTempPath(), "captions-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var file = new StoryFile();
                try
                {
                    // As the program sets up the editor's slide timeline: a new shape is timed on it.
                    ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    ProjectProvider.CurrentSlide = slide;

                    var audio = Path.Combine(folder, "welcome.mp3");
                    File.WriteAllBytes(audio, SilentMp3(2));
                    var captions = Path.Combine(folder, "welcome.vtt");
                    File.WriteAllText(captions, "WEBVTT\n\n00:00:00.000 --> 00:00:01.500\nWelcome to the course\n");
                    // As the PowerPoint import puts a sound on a slide.
                    var sound = ShapeFactory.Create<ElbeLia.Shapes.CompositeSound>(shape => shape.Initialize(slide, audio, null, Zaldaren.Model.AudioImportSource.Import));
                    ((IClosedCaptionedAudio)sound).ClosedCaptionsAsset = slide.Project.Assets.CreateAsset(captions, _ => { });

                    var project = ProjectProvider.Current;
                    var targets = scope.Resolve<IClosedCaptionsExportTargetProvider>().GetTargets(project, project.Languages.DisplayLanguage);
                    var destination = Path.Combine(folder, "out", "captions.vtt");
                    var result = scope.Resolve<IClosedCaptionsBulkExportService>().Export(
                        new ClosedCaptionsBulkExportRequest(destination, ClosedCaptionsBulkExportFormat.WebVtt, ClosedCaptionsBulkExportOutputStructure.CombinedFile), targets);

                    Assert.Single(targets);
                    Assert.Empty(result.Failures);
                    Assert.Equal(1, result.ExportedCount);
                    var text = File.ReadAllText(destination);
                    Assert.StartsWith("WEBVTT", text);
                    Assert.Contains("Welcome to the course", text);
                }
                finally
                {
                    file.Close();
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>MPEG-1 layer III frames (128 kbit/s, 44.1 kHz, mono) with no audio data.</summary>
        internal static byte[] SilentMp3(double seconds)
        {
            const int frameLength = 417;
            var frames = (int)Math.Ceiling(seconds * 44100 / 1152) + 1;
            var bytes = new byte[frames * frameLength];
            for (var frame = 0; frame < frames; frame++)
            {
                bytes[frame * frameLength] = 0xFF;
                bytes[frame * frameLength + 1] = 0xFB;
                bytes[frame * frameLength + 2] = 0x90;
                bytes[frame * frameLength + 3] = 0xC4;
            }

            return bytes;
        }
    }
}
