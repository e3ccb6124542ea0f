using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Castle.DynamicProxy;
using ElbeLia.AI.Chat;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Commands;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.Slides;
using ElbeLia.AI.Chat.UI.Data;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using Microsoft.VisualStudio.Threading;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// A prompt of the chat panel as the program sends it: the chat manager asks the model (here an AI service
    /// that answers from a script) with the agent's tools, runs the tool the model calls, and shows the model's
    /// last answer in the assistant's bubble.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class ChatTurnTests
    {
        private const string AddSlideArguments = "{\"JqQuery\":\"[{name: \\\"Summary\\\", sceneId: .scenes[0].id}]\"}";

        private readonly ProductContainerFixture fixture;

        public ChatTurnTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A prompt sent to a known agent skips triage; the slide tool the model calls adds a slide to the
        // open story, and the model's answer to the tool's result is what the bubble shows.
        [Fact]
        public void APromptToTheAgentRunsTheToolTheModelCallsAndShowsItsAnswer()
        {
            var model = new ScriptedModel();
            InNewStory(model, (scope, jtf, file) =>
            {
                var chat = (ChatControlViewModel)scope.Resolve<IChatControlViewModel>();
                jtf.Run(() => chat.SendChatMessageAsync("Add a summary slide", "Add a summary slide", KnownAgent.FallbackAndHelp));

                var names = file.Story.Scenes.SelectMany(scene => scene.Slides).Select(slide => slide.Name).ToList();
                Assert.True(names.Contains("Summary"), string.Join("\n", chat.DebugItems.Select(item => item.Type + ": " + item.Message)));
                var bubble = Assert.IsType<AssistantBubbleViewModel>(chat.Bubbles.Last());
                Assert.Equal("The summary slide is in.", bubble.Message);
                Assert.False(bubble.IsResponding);
                // The second request carried the tool's result back to the model.
                Assert.Equal(ChatMessageRole.Tool, model.Requests.Last().Last().Role);
            });
        }

        // A turn whose request to the service fails shows the chat's error message as the last bubble.
        [Fact]
        public void AFailingServiceIsReportedInTheChat()
        {
            var model = new ScriptedModel { Failure = new System.Net.Http.HttpRequestException("no connection") };
            InNewStory(model, (scope, jtf, file) =>
            {
                var chat = (ChatControlViewModel)scope.Resolve<IChatControlViewModel>();
                jtf.Run(() => chat.SendChatMessageAsync("Add a summary slide", "Add a summary slide", KnownAgent.FallbackAndHelp));

                Assert.IsType<ChatControlViewModel.ErrorBubbleViewModel>(chat.Bubbles.Last());
                Assert.Equal(ElbeLia.AI.Chat.Errors.ErrorMessages.NetworkError, chat.Bubbles.Last().Message);
                Assert.True(chat.CanAcceptPrompt);
            });
        }

        // The arrow keys of the prompt box walk back through the prompts sent, and forward again to the
        // text that was being typed.
        [Fact]
        public void ThePromptHistoryWalksBackAndReturnsToTheUnsentText()
        {
            var history = new PromptHistory();
            history.AddPrompt("first");
            history.AddPrompt("second");

            Assert.Equal("second", history.ToPrevious("draft"));
            Assert.Equal("first", history.ToPrevious("second"));
            Assert.Null(history.ToPrevious("first"));
            Assert.Equal("second", history.ToNext());
            Assert.Equal("draft", history.ToNext());
            Assert.Null(history.ToNext());
        }

        // A citation the answer writes inside parentheses, followed by more words before the closing one, is
        // shown as its cleaned link at once instead of being held back.
        [Fact]
        public void ACitationInsideParenthesesWithMoreTextIsShownAsItsCleanedLink()
        {
            var citations = new ElbeLia.AI.Chat.Tools.DocumentationAndHelp.DocumentationCitationStreamProcessor();

            var shown = citations.ProcessChunk("See ([Guide](https://helpdesk.example/articles/1?utm_source=openai) and its FAQ). Then");

            Assert.Equal("See ([Guide](https://helpdesk.example/articles/1) and its FAQ). Then", shown);
        }

        // A bracketed label that points at a relative page is no citation: the answer goes on at once.
        [Fact]
        public void ALabelWithARelativeTargetIsShownAsText()
        {
            var citations = new ElbeLia.AI.Chat.Tools.DocumentationAndHelp.DocumentationCitationStreamProcessor();

            Assert.Equal("See [setup](setup.html) first.", citations.ProcessChunk("See [setup](setup.html) first."));
        }

        // A cited URL that ends a sentence loses its tracking parameter as well as the full stop.
        [Fact]
        public void ACitedUrlEndingASentenceLosesItsTrackingParameter()
        {
            Assert.Equal(
                "https://helpdesk.example/articles/1",
                ElbeLia.AI.Chat.Tools.DocumentationAndHelp.DocumentationCitationProcessor.NormalizeCitationUrl("https://helpdesk.example/articles/1?utm_source=openai."));
        }

        // The chunk that closes a link whose tracking parameter came earlier still reaches the bubble.
        [Fact]
        public void TheChunkClosingALinkWithATrackingParameterIsShown()
        {
            var buffer = new System.Text.StringBuilder();
            ElbeLia.AI.Chat.Tools.DocumentationAndHelp.DocumentationCitationProcessor.AppendStreamingUtmSanitizedDelta(buffer, "Read (https://helpdesk.example/a?utm_source=openai");

            var shown = ElbeLia.AI.Chat.Tools.DocumentationAndHelp.DocumentationCitationProcessor.AppendStreamingUtmSanitizedDelta(buffer, ") next");

            Assert.Equal(") next", shown);
        }

        private void InNewStory(ScriptedModel model, Action<ILifetimeScope, JoinableTaskFactory, ElbeLia.StoryFile> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var context = new ToolCallTests.StoryContext();
            var aiConnect = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAiConnect>(model);
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
                b.RegisterType<ElbeLia.Localization.TranslationActivity>().As<ElbeLia.Localization.ITranslationActivity>().SingleInstance();
                b.RegisterType<ElbeLia.Localization.TranslationProgressTracker>().As<ElbeLia.Localization.ITranslationProgressTracker>().SingleInstance();
                b.RegisterType<ElbeLia.Localization.RunningTranslationUndoGate>().As<Zaldaren.Design.Localization.ITranslationUndoGate>().SingleInstance();
                b.RegisterInstance(new JoinableTaskContext().Factory).As<JoinableTaskFactory>();
                b.RegisterInstance(context).As<IStorylineContext>();
                b.RegisterInstance(aiConnect).As<IAiConnect>();
                b.RegisterInstance(new NoSelection()).As<ISelectedSlidesProvider>().As<ISelectedScenesProvider>();
                // As 083's module registers them.
                b.RegisterType<ElbeLia.AI.Utils.TokenReplacer>().AsSelf();
                b.RegisterType<SchemaGenerator>().AsImplementedInterfaces();
                b.RegisterType<ToolHelper>().AsSelf();
                b.RegisterType<ProjectModelHelper>().AsSelf().SingleInstance();
                b.RegisterType<SlideOperationsHelper>().AsSelf().SingleInstance();
                b.RegisterType<ElbeLia.AI.Chat.Tools.JQ.JqEngine>().AsSelf().SingleInstance();
                b.RegisterType<UpdateSlidesTool>().As<ITool>().Named<ITool>(nameof(UpdateSlidesTool));
                b.RegisterType<ChatControlViewModel>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<PromptHistory>().AsImplementedInterfaces();
                b.RegisterType<ToolViewModelFactory>().AsSelf().SingleInstance();
                b.RegisterType<ChatCommandService>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<ChatManager>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<AgencyManager>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<ContextProvider>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<ChatUndoRedoWakeTracker>().As<IChatUndoRedoWakeTracker>().SingleInstance();
                b.RegisterType<FastTriage>().AsSelf().SingleInstance();
                b.RegisterType<ElbeLia.AI.Chat.Tools.DocumentationAndHelp.HighlightIntentClassifier>().AsSelf().SingleInstance();
                b.RegisterType<ElbeLia.AI.Chat.Context.AssistantEnvironmentContextProvider>().As<IAssistantEnvironmentContextProvider>().SingleInstance();
                b.RegisterType<HiddenNoteService>().As<IHiddenNoteService>().SingleInstance();
                b.RegisterType<PendingModeSwitchService>().As<IPendingModeSwitchService>().SingleInstance();
                b.RegisterType<DeferredToolCallRegistry>().As<IDeferredToolCallRegistry>().SingleInstance();
                b.RegisterType<ChatAnalyticsReporter>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<ElbeLia.AI.Utils.AiConnectImagesHelper>().AsSelf().SingleInstance();
                b.RegisterType<AiChatExperimentalFeaturesEnabledState>().AsImplementedInterfaces().SingleInstance();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var savedAnalytics = Zaldaren.Instances.Analytics;
                // As the program's start sets it: the chat's analytics go through it.
                Zaldaren.Instances.Analytics = scope.Resolve<Zaldaren.Model.ILegacyAnalytics>();
                try
                {
                    var file = new ElbeLia.StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    context.Project = file.Story;
                    context.CurrentSlide = file.Story.Scenes.SelectMany(scene => scene.Slides).First();
                    // One agency with the agent the prompt names, allowed the slide tool, whose result goes back to the model.
                    var agent = new Agent
                    {
                        Name = "Fallback and Help",
                        Description = "Edits the course",
                        Prompt = "You edit the open course with your tools.",
                        ShouldStreamResponse = false,
                        Tools = [new AgentTool { Name = nameof(UpdateSlidesTool), SendReturnValue = true }],
                    };
                    scope.Resolve<IAgencyManager>().CurrentAgency = new Agency { Name = "stable", Agents = [agent] };
                    test(scope, scope.Resolve<JoinableTaskFactory>(), file);
                    file.Close();
                }
                finally
                {
                    Zaldaren.Instances.Analytics = savedAnalytics;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        /// <summary>Nothing is selected in the story view.</summary>
        private sealed class NoSelection : ISelectedSlidesProvider, ISelectedScenesProvider
        {
            public IObservable<System.Reactive.Unit> WhenSelectionChanged => System.Reactive.Linq.Observable.Never<System.Reactive.Unit>();
            public IEnumerable<ISlide> SelectedSlides => [];
            public IEnumerable<IScene> SelectedScenes => [];
        }

        /// <summary>
        /// The AI service's chat completion, answered from the request: a request that ends with the user's
        /// prompt gets a call of the slide tool, one that ends with the tool's result gets the closing text.
        /// </summary>
        private sealed class ScriptedModel : IInterceptor
        {
            public List<IList<ChatMessage>> Requests { get; } = [];

            public Exception Failure { get; set; }

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name != nameof(IAiConnect.CompleteChatAsync))
                {
                    throw new NotSupportedException(invocation.Method.Name);
                }

                var messages = (IList<ChatMessage>)invocation.Arguments[0];
                Requests.Add(messages.ToList());
                if (Failure != null)
                {
                    invocation.ReturnValue = Task.FromException<ChatCompletion>(Failure);
                    return;
                }

                var message = messages.Last().Role == ChatMessageRole.Tool
                    ? new ChatCompletionMessage { Role = ChatMessageRole.Assistant, Content = "The summary slide is in." }
                    : new ChatCompletionMessage
                    {
                        Role = ChatMessageRole.Assistant,
                        ToolCalls =
                        [
                            new ChatToolCall
                            {
                                Id = "call-" + Requests.Count,
                                Function = new ChatToolCallFunction { Name = nameof(UpdateSlidesTool), Arguments = AddSlideArguments },
                            },
                        ],
                    };
                invocation.ReturnValue = Task.FromResult(new ChatCompletion
                {
                    Id = "completion-" + Requests.Count,
                    Choices =
                    [
                        new ChatChoice
                        {
                            Message = message,
                            FinishReason = message.ToolCalls.Length > 0 ? ChatFinishReason.ToolCalls : ChatFinishReason.Stop,
                        },
                    ],
                });
            }
        }
    }
}
