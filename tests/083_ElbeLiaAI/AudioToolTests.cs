using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Castle.DynamicProxy;
using ElbeLia.AI.Audio;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Chat;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.AiAudio;
using Microsoft.VisualStudio.Threading;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// The assistant's AI audio tools, called as the program calls them (ToolHelper: the tool registered
    /// under the call's name), over AI Connect's audio routes served by a stand-in that answers from
    /// the request (a voiceover is silence with the text's characters timed along it).
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class AudioToolTests
    {
        private readonly ProductContainerFixture fixture;

        public AudioToolTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The voices tool lists the user's My Voices as AI Connect returns them: the account's voices,
        // then the legacy voices not among them.
        [Fact]
        public void TheVoicesToolListsTheAccountsVoicesThenTheLegacyOnes()
        {
            InNewStory((helper, jtf, file, slide, service) =>
            {
                var result = jtf.Run(() => helper.CallToolAsync(Call(nameof(GetVoicesTool), "{}")));

                Assert.True(result.IsSuccessful, result.ToolResponse?.ToString());
                var json = ElbeLia.AI.Utils.JsonHelper.SerializeToJson(result.ToolResponse);
                Assert.True(json.IndexOf("voice-laura", StringComparison.Ordinal) < json.IndexOf("voice-old", StringComparison.Ordinal), json);
                Assert.Contains("\"Laura\"", json);
            });
        }

        // A voiceover generated in a My Voices voice is kept under its iteration id; inserted on the
        // current slide, it becomes a sound there whose asset holds the AI generation data and captions.
        [Fact]
        public void AGeneratedVoiceoverIsInsertedAsASoundOnTheSlide()
        {
            InNewStory((helper, jtf, file, slide, service) =>
            {
                var generated = jtf.Run(() => helper.CallToolAsync(Call(nameof(GenerateAiAudioTool),
                    "{\"AudioType\":\"Tts\",\"Text\":\"Welcome to the course\",\"VoiceId\":\"voice-laura\"}")));
                Assert.True(generated.IsSuccessful, generated.ToolResponse?.ToString());
                Assert.Equal("Welcome to the course", Assert.Single(service.SpokenTexts));
                var iterationId = (string)generated.ToolResponse.GetType().GetProperty("IterationId").GetValue(generated.ToolResponse);

                var inserted = jtf.Run(() => helper.CallToolAsync(Call(nameof(InsertGeneratedAudioTool),
                    "{\"IterationId\":\"" + iterationId + "\",\"ShapeName\":\"Laura\"}")));

                Assert.True(inserted.IsSuccessful, inserted.ToolResponse?.ToString());
                var sound = Assert.Single(slide.Shapes.OfType<ISound>());
                var data = Assert.IsType<AiAudioTtsGenerationData>(sound.Asset.GenerationData);
                Assert.Equal(("Welcome to the course", "voice-laura"), (data.Text, data.VoiceId));
                Assert.Equal(sound.UniqueKey, ((InsertGeneratedAudioToolResult)inserted.ToolResponse).ShapeId);
            });
        }

        // A voice that isn't among My Voices is refused before anything is asked of the service, with
        // the id named so the model can pick another.
        [Fact]
        public void AVoiceoverInAVoiceNotInMyVoicesIsRefusedWithoutAGeneration()
        {
            InNewStory((helper, jtf, file, slide, service) =>
            {
                var result = jtf.Run(() => helper.CallToolAsync(Call(nameof(GenerateAiAudioTool),
                    "{\"AudioType\":\"Tts\",\"Text\":\"Hello\",\"VoiceId\":\"voice-nobody\"}")));

                Assert.False(result.IsSuccessful);
                Assert.Contains("voice-nobody", (string)result.ToolResponse);
                Assert.Empty(service.SpokenTexts);
            });
        }

        // The audio shapes tool lists a sound of the slide with its asset and the kind of its audio.
        [Fact]
        public void TheAudioShapesToolListsAnAiVoiceoverOfTheSlide()
        {
            InNewStory((helper, jtf, file, slide, service) =>
            {
                var generated = jtf.Run(() => helper.CallToolAsync(Call(nameof(GenerateAiAudioTool),
                    "{\"AudioType\":\"Tts\",\"Text\":\"Hello\",\"VoiceId\":\"voice-laura\",\"GenerateClosedCaptions\":false}")));
                var iterationId = (string)generated.ToolResponse.GetType().GetProperty("IterationId").GetValue(generated.ToolResponse);
                Assert.True(jtf.Run(() => helper.CallToolAsync(Call(nameof(InsertGeneratedAudioTool), "{\"IterationId\":\"" + iterationId + "\",\"ShapeName\":\"Laura\"}"))).IsSuccessful);

                var result = jtf.Run(() => helper.CallToolAsync(Call(nameof(GetAudioShapesTool), "{}")));

                Assert.True(result.IsSuccessful, result.ToolResponse?.ToString());
                var shape = Assert.Single((ElbeLia.AI.Chat.Tools.AiAudioV2.Models.AudioShapeModel[])result.ToolResponse);
                var sound = Assert.Single(slide.Shapes.OfType<ISound>());
                Assert.Equal((sound.UniqueKey, sound.Asset.Guid.ToString()), (shape.ShapeId, shape.AssetId));
                Assert.Equal(ElbeLia.AI.Chat.Tools.AiAudioV2.Models.AudioKind.AiTts, shape.AudioKind);
            });
        }

        private void InNewStory(Action<ToolHelper, JoinableTaskFactory, ElbeLia.StoryFile, ISlide, AudioRoutes> test)
        {
            var saved = ContainerFactoryBase.Container;
            var savedCommands = Zaldaren.Windows.Forms.Instances.UICommands;
            var savedAnalytics = Zaldaren.Instances.Analytics;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var context = new StoryContext();
            var service = new AudioRoutes();
            var generator = new ProxyGenerator();
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterModule<ElbeLia.StoryModule>();
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
                b.RegisterType<ElbeLia.Localization.TranslationActivity>().As<ElbeLia.Localization.ITranslationActivity>().SingleInstance();
                b.RegisterType<ElbeLia.Localization.TranslationProgressTracker>().As<ElbeLia.Localization.ITranslationProgressTracker>().SingleInstance();
                b.RegisterType<ElbeLia.Localization.RunningTranslationUndoGate>().As<Zaldaren.Design.Localization.ITranslationUndoGate>().SingleInstance();
                b.RegisterInstance(new JoinableTaskContext().Factory).As<JoinableTaskFactory>();
                b.RegisterInstance(context).As<IStorylineContext>();
                b.RegisterInstance(generator.CreateInterfaceProxyWithoutTarget<IAiConnect>(service)).As<IAiConnect>();
                b.RegisterInstance(generator.CreateInterfaceProxyWithoutTarget<IAiAudioDialogLauncher>(new NotServed())).As<IAiAudioDialogLauncher>();
                b.RegisterInstance(TimeProvider.System).As<TimeProvider>();
                b.RegisterType<ElbeLia.AI.Utils.TokenReplacer>().AsSelf();
                b.RegisterType<SchemaGenerator>().AsImplementedInterfaces();
                b.RegisterType<ToolHelper>().AsSelf();
                b.RegisterType<ProjectModelHelper>().AsSelf().SingleInstance();
                // As 083's module registers them.
                b.RegisterType<AiAudioManager>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<AiVoicesProvider>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<AiVoicesManager>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<TtsModels>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<ChatAnalyticsReporter>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<AudioIterationService>().AsSelf().SingleInstance();
                b.RegisterType<GetVoicesTool>().As<ITool>().Named<ITool>(nameof(GetVoicesTool));
                b.RegisterType<GenerateAiAudioTool>().As<ITool>().Named<ITool>(nameof(GenerateAiAudioTool));
                b.RegisterType<InsertGeneratedAudioTool>().As<ITool>().Named<ITool>(nameof(InsertGeneratedAudioTool));
                b.RegisterType<GetAudioShapesTool>().As<ITool>().Named<ITool>(nameof(GetAudioShapesTool));
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                // The program's command set, as its host loads it at start, holding the one command the
                // audio goes onto a slide through (the whole set needs WPF to load).
                // As the program sets up the editor's slide timeline: a new shape is timed on it.
                ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new ElbeLia.CommandLineTimelineServiceProvider();
                // As 041's module sets it at start; the events go nowhere here.
                Zaldaren.Instances.Analytics = generator.CreateInterfaceProxyWithoutTarget<Zaldaren.Model.ILegacyAnalytics>(new Ignored());
                Zaldaren.Windows.Forms.Instances.UICommands = generator.CreateInterfaceProxyWithoutTarget<Zaldaren.Windows.Forms.Commands.IUICommands>(
                    new CommandSet(Activator.CreateInstance(typeof(Zaldaren.Design.Commands.Ribbon.RibbonSoundFromFileCommand), true)));
                try
                {
                    var file = new ElbeLia.StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    var slide = Assert.Single(file.Story.Scenes.SelectMany(s => s.Slides));
                    ProjectProvider.CurrentSlide = slide;
                    context.Project = file.Story;
                    context.CurrentSlide = slide;
                    test(scope.Resolve<ToolHelper>(), scope.Resolve<JoinableTaskFactory>(), file, slide, service);
                    file.Close();
                }
                finally
                {
                    Zaldaren.Windows.Forms.Instances.UICommands = savedCommands;
                    Zaldaren.Instances.Analytics = savedAnalytics;
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        private static ChatToolCall Call(string tool, string arguments) => new ChatToolCall
        {
            Id = "call-1",
            Function = new ChatToolCallFunction { Name = tool, Arguments = arguments },
        };

        /// <summary>
        /// AI Connect's voice and text-to-speech routes: two voices in the account, one more among the
        /// legacy voices, and a voiceover of silence as long as the text, its characters timed along it.
        /// </summary>
        private sealed class AudioRoutes : IInterceptor
        {
            public ConcurrentQueue<string> SpokenTexts { get; } = new ConcurrentQueue<string>();

            public void Intercept(IInvocation invocation)
            {
                switch (invocation.Method.Name)
                {
                    case nameof(IAiConnect.GetVoicesAsync):
                        invocation.ReturnValue = Task.FromResult(new AiConnectVoices
                        {
                            Voices = new[] { Voice("voice-laura", "Laura"), Voice("voice-ben", "Ben") },
                        });
                        break;
                    case nameof(IAiConnect.GetLegacyVoicesAsync):
                        invocation.ReturnValue = Task.FromResult(new[] { Voice("voice-ben", "Ben"), Voice("voice-old", "Old") });
                        break;
                    case nameof(IAiConnect.PostTextToSpeechAsync) when invocation.Arguments.Length == 10:
                        var text = (string)invocation.Arguments[0];
                        SpokenTexts.Enqueue(text);
                        invocation.ReturnValue = Task.FromResult(new AiConnectTextToSpeechResponse
                        {
                            AudioBase64 = Convert.ToBase64String(SilentMp3(text.Length * 0.06)),
                            Alignment = new AiConnectTextToSpeechAlignment
                            {
                                SubStrings = text.Select(c => c.ToString()).ToArray(),
                                StartTimes = text.Select((c, i) => i * 0.06).ToArray(),
                                EndTimes = text.Select((c, i) => (i + 1) * 0.06).ToArray(),
                            },
                        });
                        break;
                    default:
                        throw new NotSupportedException(invocation.Method.Name);
                }
            }

            private static AiConnectVoice Voice(string id, string name) => new AiConnectVoice { Id = id, Name = name, Category = "premade" };

            /// <summary>MPEG-1 layer III frames (128 kbit/s, 44.1 kHz, mono) with no audio data.</summary>
            private static byte[] SilentMp3(double seconds)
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

        /// <summary>The program's command set, holding the given commands.</summary>
        private sealed class CommandSet : IInterceptor
        {
            private readonly object[] commands;

            public CommandSet(params object[] commands)
            {
                this.commands = commands;
            }

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name != "GetCommand" || !invocation.Method.IsGenericMethod)
                {
                    throw new NotSupportedException(invocation.Method.Name);
                }

                invocation.ReturnValue = commands.FirstOrDefault(invocation.GenericArguments[0].IsInstanceOfType);
            }
        }

        private sealed class Ignored : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
            }
        }

        private sealed class NotServed : IInterceptor
        {
            public void Intercept(IInvocation invocation) => throw new NotSupportedException(invocation.Method.Name);
        }

        /// <summary>The program's context of the open story, as the assistant's tools read it.</summary>
        private sealed class StoryContext : IStorylineContext
        {
            public IProject Project { get; set; }
            public IProjectFile ActiveProjectFile => ProjectFile.Current;
            public ProjectFile CurrentProjectFile => ProjectFile.Current;
            public IScene CurrentScene { get; set; }
            public ISlide CurrentSlide { get; set; }
            public ISlideBase CurrentSlideBase => CurrentSlide;
            public int View => 0;
            public bool EditingSlide => false;
            public IPreviewView PreviewView => null;
            public SlideView SlideView => null;
            public IntPtr MainFormHandle => IntPtr.Zero;
            public IThemes ThemesProvider => null;
            public IKnownCommands KnownCommands => null;
            public Zaldaren.Design.Localization.ITranslationUndoGate TranslationUndoGate => null;
            public IProjectFile CreateNewProjectFile() => throw new NotSupportedException();
            public void RefreshFormView() { }
            public bool TrySetStoryViewSceneCollapsed(IScene scene, bool collapsed) => false;
            public bool EditTheme(Zaldaren.Drawing.Theme.IThemeColors theme) => false;
            public Guid? AddToMediaLibrary(byte[] imageBytes, Zaldaren.Design.Ai.AiImageGenerationData aiImageGenerationData) => null;
            public void NotifyAiGeneratedPictureReplaced(IChangePicture changePicture, Zaldaren.Design.Commands.IReplacementImageInfo replacementImageInfo, byte[] preferredImageBytes = null) { }
        }
    }
}
