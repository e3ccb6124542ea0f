using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Xunit;
using Zaldaren.Audio.Controls;
using Zaldaren.Audio.Dialogs;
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
    /// The media commands as the ribbon runs them on the selected media: its captions opened in the
    /// captions editor, a webcam take inserted, a sound edited in the audio editor.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class MediaCommandsTests
    {
        private readonly ProductContainerFixture fixture;

        public MediaCommandsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // Add captions on the selected sound opens the captions editor on that sound's file; the
        // captions saved there become the sound's captions. (Audio and video share the commands'
        // path; a video shape stops under Mono at its shadow's theme colour, which needs WPF.)
        [Fact]
        public void AddCaptionsOpensTheEditorOnTheMediaAndKeepsTheCaptionsSavedThere()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "captions-editor-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                CommandTests.InStory(fixture, (file, window) =>
                {
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    var audio = Path.Combine(folder, "welcome.mp3");
                    File.WriteAllBytes(audio, CaptionsExportJobsTests.SilentMp3(2));
                    var sound = ShapeFactory.Create<ElbeLia.Shapes.CompositeSound>(shape => shape.Initialize(slide, audio, null, Zaldaren.Model.AudioImportSource.Import));
                    sound.SelectOnly(ShapeSelectionReason.Added);
                    var asset = (IMediaAsset)sound.Asset;

                    var editor = new CaptionsEditorWindow();
                    var outer = ContainerFactoryBase.Container;
                    using (var scope = outer.BeginLifetimeScope(b => b.RegisterInstance(editor).As<IClosedCaptionsEditorLauncher>()))
                    {
                        ContainerFactoryBase.UpdateContainerForTests(scope);
                        try
                        {
                            Command.GetCommand<RibbonAddAudioCaptionsCommand>().Execute(Array.Empty<object>());
                        }
                        finally
                        {
                            ContainerFactoryBase.UpdateContainerForTests(outer);
                        }
                    }

                    Assert.Equal((long)window.Handle, (long)editor.Parent);
                    Assert.Equal(asset.WorkingFilename, Assert.Single(editor.Arguments.Files).MediaInputPath);
                    var captions = ((IClosedCaptionedAudio)sound).ClosedCaptionsAsset;
                    Assert.NotNull(captions);
                    Assert.Equal(new[] { "Welcome to the course" }, ClosedCaptionsAssetHelper.GetCaptionStrings(captions));
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // Record webcam: the take recorded in the webcam dialog (the stand-in camera) becomes a
        // video of the project, as the command records one for its shape. (The shape itself stops
        // under Mono at its shadow's theme colour, which needs WPF.)
        [Fact]
        public void AWebcamTakeBecomesAVideoOfTheProject()
        {
            FfmpegPaths.EncoderExeDirectory = Environment.GetEnvironmentVariable("PATH")!
                .Split(Path.PathSeparator)
                .First(directory => File.Exists(Path.Combine(directory, "ffprobe")));
            string take = null;
            CommandTests.InStory(fixture, (file, window) =>
            {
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
                    // As the program's start sets the analytics an import is counted by (041's module).
                    var savedAnalytics = Zaldaren.Instances.Analytics;
                    Zaldaren.Instances.Analytics = ContainerFactoryBase.Container.Resolve<Zaldaren.Model.ILegacyAnalytics>();
                    try
                    {
                        var asset = Command.GetCommand<RibbonMovieRecordCommand>().RecordWebCam();
                        Assert.IsAssignableFrom<IVideoAsset>(asset);
                        Assert.Contains(asset, ProjectProvider.Current.Assets);
                    }
                    finally
                    {
                        Zaldaren.Instances.Analytics = savedAnalytics;
                    }
                }

                Assert.NotNull(take);
                Assert.True(File.Exists(take));
            });
            if (take != null)
            {
                File.Delete(take);
            }
        }

        // The audio editor button on the selected sound: the sound edited in the audio editor (its
        // first half deleted, the editor closed and the save asked answered Yes, as the user does)
        // replaces the sound's asset with a WAV asset of the edited sound.
        [Fact]
        public void AnAudioEditReplacesTheSoundWithAWavAsset()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "audio-edit-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                CommandTests.InStory(fixture, (file, window) =>
                {
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    var audio = Path.Combine(folder, "welcome.wav");
                    using (var ffmpeg = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ffmpeg",
                        $"-nostdin -loglevel error -y -f lavfi -i sine=frequency=440:sample_rate=44100:duration=2 -ac 1 -c:a pcm_s16le \"{audio}\"") { UseShellExecute = false }))
                    {
                        ffmpeg!.WaitForExit();
                    }

                    var sound = ShapeFactory.Create<ElbeLia.Shapes.CompositeSound>(shape => shape.Initialize(slide, audio, null, Zaldaren.Model.AudioImportSource.Import));
                    sound.SelectOnly(ShapeSelectionReason.Added);
                    // The sound's audio, loaded in the background once the sound is on the slide.
                    var loaded = sound.SoundTimeLayerContext.AudioAPI;
                    for (var wait = 0; wait < 300 && !loaded.IsLoaded; wait++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }

                    Assert.True(loaded.IsLoaded);
                    var original = sound.Asset;
                    var edited = false;
                    using (var user = new System.Windows.Forms.Timer { Interval = 700 })
                    {
                        user.Tick += (sender, e) =>
                        {
                            if (Application.OpenForms.OfType<MetroMessageBox>().FirstOrDefault(box => box.Visible) is { } asked)
                            {
                                asked.ResultButtons.Single(button => button.DialogResult == DialogResult.Yes).PerformClick();
                            }
                            else if (Application.OpenForms.OfType<AudioEditorForm>().FirstOrDefault(form => form.Visible) is { } form
                                && form.Controls.OfType<Editor>().Single() is { HasAudio: true } editor)
                            {
                                if (!edited)
                                {
                                    edited = true;
                                    editor.SelectionStartSample = 0;
                                    editor.SelectionEndSample = editor.WorkingFile.SamplesCount / 2;
                                    editor.Delete();
                                }
                                else
                                {
                                    // Closed after this tick, so that the save prompt's tick can come.
                                    form.BeginInvoke(new Action(form.Close));
                                }
                            }
                        };
                        user.Start();
                        var command = Command.GetCommand<ElbeLia.Commands.RibbonAudioEditorCommand>();
                        command.Update();
                        Assert.True(command.Enabled);
                        command.Execute(Array.Empty<object>());
                    }

                    Assert.NotSame(original, sound.Asset);
                    Assert.Equal(Zaldaren.Enums.AssetType.Wav, sound.Asset.AssetType);
                    Assert.InRange(sound.SoundTimeLayerContext.AudioAPI.DurationInMs, 900, 1100);
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // The loop toggle on the Sound tab turns the selected sound's loop on (one undo step); Reset
        // Sound, which refreshes the loop and across-slides toggles it finds by name, ends the loop.
        [Fact]
        public void TheLoopToggleLoopsTheSoundAndResetSoundEndsTheLoop()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sound-loop-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                CommandTests.InStory(fixture, (file, window) =>
                {
                    using var commands = new Zaldaren.Windows.Forms.Commands.UICommands();
                    commands.LoadFromAssembly(new CommandTests.ProgramCommandClasses(
                        new[] { "RibbonLoopSound", "RibbonResetSound", "RibbonPlaySoundAcrossSlides" }, typeof(RibbonLoopSound)));
                    Zaldaren.Windows.Forms.Instances.UICommands = commands;
                    var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                    var audio = Path.Combine(folder, "welcome.mp3");
                    File.WriteAllBytes(audio, CaptionsExportJobsTests.SilentMp3(2));
                    var sound = ShapeFactory.Create<ElbeLia.Shapes.CompositeSound>(shape => shape.Initialize(slide, audio, null, Zaldaren.Model.AudioImportSource.Import));
                    sound.SelectOnly(ShapeSelectionReason.Added);

                    var loop = Command.GetCommand("RibbonLoopSound");
                    loop.Update();
                    Assert.True(loop.Enabled);
                    Assert.False(loop.Checked);
                    loop.Execute(Array.Empty<object>());
                    Assert.True(sound.Loop);
                    Assert.True(loop.Checked);
                    file.Story.Undo();
                    Assert.False(sound.Loop);
                    file.Story.Redo();
                    Assert.True(sound.Loop);

                    var reset = Command.GetCommand("RibbonResetSound");
                    reset.Update();
                    reset.Execute(Array.Empty<object>());
                    Assert.False(sound.Loop);
                    Assert.False(loop.Checked);
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // Preview on the Web Object tab is enabled for the selected web object; a click lays a browser
        // over the web object's place on the stage, and a second click takes it away.
        [Fact]
        public void WebObjectPreviewLaysTheWebObjectOverTheStageAndASecondClickTakesItAway()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var preview = Command.GetCommand<RibbonWebObjectPreviewCommand>();
                preview.Update();
                Assert.False(preview.Enabled);

                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var webObject = ShapeFactory.CreateShape<IWebObjectShape>(shape => shape.Initialize(slide, "https://example.com/", new System.Drawing.Size(320, 240)));
                webObject.Location = new System.Drawing.RectangleF(100, 50, 320, 240);
                webObject.SelectOnly(ShapeSelectionReason.Added);
                preview.Update();
                Assert.True(preview.Enabled);
                preview.Execute(Array.Empty<object>());
                var browser = Assert.Single(window.Stage.Controls.OfType<PreviewWebObject>());
                var topLeft = window.Stage.StageToClient(new System.Drawing.Point(100, 50));
                var bottomRight = window.Stage.StageToClient(new System.Drawing.Point(420, 290));
                Assert.Equal(System.Drawing.Rectangle.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y), browser.Bounds);
                Assert.True(window.SlideView.WebObjectPreviewing);
                Assert.True(webObject.Previewing);

                preview.Update();
                Assert.True(preview.Enabled);
                preview.Execute(Array.Empty<object>());
                Assert.Empty(window.Stage.Controls.OfType<PreviewWebObject>());
                Assert.True(browser.IsDisposed);
                Assert.False(webObject.Previewing);
            }, slideView: true);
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
