using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Tests.Foundation;
using Zaldaren.Video.Design;
using Zaldaren.Video.Design.Dialogs;
using Zaldaren.Video.Encoder.FFMpeg;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The media commands as the ribbon runs them on the selected video: its captions opened in the
    /// captions editor, a webcam take inserted.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class MediaCommandsTests
    {
        private readonly ProductContainerFixture fixture;

        public MediaCommandsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // Add captions on the selected video opens the captions editor on that video's file; the
        // captions saved there become the video's captions.
        [Fact]
        public void AddCaptionsOpensTheEditorOnTheVideoAndKeepsTheCaptionsSavedThere()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "captions-editor-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                CommandTests.InStory(fixture, (file, window) =>
                {
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    var movie = Path.Combine(folder, "intro.mp4");
                    File.WriteAllBytes(movie, new byte[64]);
                    var asset = ProjectProvider.Current.Assets.CreateVideoAsset(new VideoImportAsset { InputFilePath = movie });
                    var video = Command.GetCommand<RibbonMovieFromFileCommand>().AddVideoToSlide(asset, slide);
                    video.SelectOnly(ShapeSelectionReason.Added);

                    var editor = new CaptionsEditorWindow();
                    var outer = ContainerFactoryBase.Container;
                    using (var scope = outer.BeginLifetimeScope(b => b.RegisterInstance(editor).As<IClosedCaptionsEditorLauncher>()))
                    {
                        ContainerFactoryBase.UpdateContainerForTests(scope);
                        try
                        {
                            Command.GetCommand<RibbonAddVideoCaptionsCommand>().Execute(Array.Empty<object>());
                        }
                        finally
                        {
                            ContainerFactoryBase.UpdateContainerForTests(outer);
                        }
                    }

                    Assert.Equal((long)window.Handle, (long)editor.Parent);
                    Assert.Equal(asset.WorkingFilename, Assert.Single(editor.Arguments.Files).MediaInputPath);
                    var captions = ((IClosedCaptionedVideo)video).ClosedCaptionsAsset;
                    Assert.NotNull(captions);
                    Assert.Equal(new[] { "Welcome to the course" }, ClosedCaptionsAssetHelper.GetCaptionStrings(captions));
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // Record webcam: the take recorded in the webcam dialog (the stand-in camera) is inserted
        // on the slide as a video.
        [Fact]
        public void AWebcamTakeIsInsertedAsAVideo()
        {
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffprobe")));
            string take = null;
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var step = 0;
                using (var user = new System.Windows.Forms.Timer { Interval = 700 })
                {
                    // As the user: record, stop after a moment, then OK.
                    user.Tick += (sender, e) =>
                    {
                        if (Application.OpenForms.OfType<WebCamDialog>().FirstOrDefault() is not { } dialog)
                        {
                            return;
                        }

                        var record = dialog.Controls.OfType<MetroButton>().Single();
                        switch (step++)
                        {
                            case 0:
                            case 1:
                                record.PerformClick();
                                break;
                            default:
                                take = dialog.RecordedVideo;
                                dialog.AcceptButton.PerformClick();
                                break;
                        }
                    };
                    user.Start();
                    var command = Command.GetCommand<RibbonMovieRecordCommand>();
                    command.Execute(Array.Empty<object>());
                }

                var video = Assert.Single(slide.Shapes.OfType<IVideoShape>());
                Assert.NotNull(take);
                Assert.True(File.Exists(take));
                Assert.IsAssignableFrom<IVideoAsset>(video.Asset);
            });
            if (take != null)
            {
                File.Delete(take);
            }
        }

        /// <summary>
        /// The captions editor's window (022's editor is WPF, which does not run here): it is
        /// opened over the main window on the files it is given and saves captions for the first.
        /// </summary>
        private sealed class CaptionsEditorWindow : IClosedCaptionsEditorLauncher
        {
            public nint Parent { get; private set; }

            public ClosedCaptionsEditorArguments Arguments { get; private set; }

            public ClosedCaptionsEditorReturnCode Launch(nint parentWindowHandle, ClosedCaptionsEditorArguments arguments)
            {
                Parent = parentWindowHandle;
                Arguments = arguments;
                File.WriteAllText(arguments.Files[0].ClosedCaptionsOutputPath, "WEBVTT\n\n00:00:00.000 --> 00:00:01.500\nWelcome to the course\n");
                return ClosedCaptionsEditorReturnCode.Saved;
            }
        }
    }
}
