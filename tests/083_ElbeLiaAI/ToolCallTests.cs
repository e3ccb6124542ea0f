using System;
using System.Linq;
using Autofac;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.Scenes;
using ElbeLia.AI.Chat.Tools.AiAudio;
using ElbeLia.AI.Chat.Tools.Slides;
using ElbeLia.AI.Chat.Tools.Variables;
using ElbeLia.AI.Chat.Tools.Utilities;
using Microsoft.VisualStudio.Threading;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.Model.AI;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// A call of the assistant's tools as the program makes it (ToolHelper: the tool registered under the
    /// call's name, run in one undo step of the open story), over a new story.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class ToolCallTests
    {
        private readonly ProductContainerFixture fixture;

        public ToolCallTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The assistant's undo takes back the last step of the open story (here a new layer), through
        // the tool the call names, and its redo puts it back.
        [Fact]
        public void ACallOfTheUndoRedoToolUndoesAndRedoesTheLastStepOfTheStory()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                // As 033's and 083's modules register them.
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
                b.RegisterType<ElbeLia.Localization.TranslationActivity>().As<ElbeLia.Localization.ITranslationActivity>().SingleInstance();
                b.RegisterType<ElbeLia.Localization.TranslationProgressTracker>().As<ElbeLia.Localization.ITranslationProgressTracker>().SingleInstance();
                b.RegisterType<ElbeLia.Localization.RunningTranslationUndoGate>().As<Zaldaren.Design.Localization.ITranslationUndoGate>().SingleInstance();
                b.RegisterInstance(new JoinableTaskContext().Factory).As<JoinableTaskFactory>();
                b.RegisterType<ElbeLia.AI.Utils.TokenReplacer>().AsSelf();
                b.RegisterType<SchemaGenerator>().AsImplementedInterfaces();
                b.RegisterType<ToolHelper>().AsSelf();
                b.RegisterType<UndoRedoTool>().As<ITool>().Named<ITool>(nameof(UndoRedoTool));
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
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
                    var layer = slide.TimeManagerController.NewTimeManager();
                    var helper = scope.Resolve<ToolHelper>();
                    var jtf = scope.Resolve<JoinableTaskFactory>();

                    var undo = jtf.Run(() => helper.CallToolAsync(Call("{}")));
                    Assert.True(undo.IsSuccessful, undo.ToolResponse?.ToString());
                    Assert.Empty(slide.SubSlides);

                    var redo = jtf.Run(() => helper.CallToolAsync(Call("{\"Redo\":true}")));
                    Assert.True(redo.IsSuccessful, redo.ToolResponse?.ToString());
                    Assert.Same(layer, Assert.Single(slide.SubSlides));
                    file.Close();
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        // The assistant's slide tool renames the slide its jq query picks from the story's slides, and
        // deletes one only once the user has confirmed it.
        [Fact]
        public void ACallOfTheUpdateSlidesToolRenamesTheSlideAndDeletesOnlyWhenConfirmed()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                var slide = slides[0];
                var rename = jtf.Run(() => helper.CallToolAsync(Call(nameof(UpdateSlidesTool),
                    "{\"JqQuery\":\"[{id: .slides[0].id, name: \\\"Welcome\\\"}]\",\"SyncTitlesWithNames\":false}")));
                Assert.True(rename.IsSuccessful, rename.ToolResponse?.ToString());
                Assert.Equal("Welcome", slide.Name);

                const string delete = "{\"JqQuery\":\"[{id: .slides[0].id, deleted: true}]\"";
                var unconfirmed = jtf.Run(() => helper.CallToolAsync(Call(nameof(UpdateSlidesTool), delete + "}")));
                Assert.False(unconfirmed.IsSuccessful);
                Assert.Equal(2, file.Story.Scenes.SelectMany(s => s.Slides).Count());

                var confirmed = jtf.Run(() => helper.CallToolAsync(Call(nameof(UpdateSlidesTool), delete + ",\"ConfirmDeletion\":true}")));
                Assert.True(confirmed.IsSuccessful, confirmed.ToolResponse?.ToString());
                Assert.Same(slides[1], Assert.Single(file.Story.Scenes.SelectMany(s => s.Slides)));
            });
        }

        // The assistant's scene tool adds the scene its jq query asks for after the story's scenes.
        [Fact]
        public void ACallOfTheUpdateScenesToolAddsANamedSceneAtTheEnd()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                var result = jtf.Run(() => helper.CallToolAsync(Call(nameof(UpdateScenesTool),
                    "{\"JqQuery\":\"[{name: \\\"Chapter 2\\\", index: ((.scenes | length) + 1)}]\"}")));
                Assert.True(result.IsSuccessful, result.ToolResponse?.ToString());
                var scenes = file.Story.Scenes.OrderBy(s => s.Index).ToList();
                Assert.Equal(2, scenes.Count);
                Assert.Equal("Chapter 2", scenes[1].Name);
                Assert.Same(slides[0].Scene, scenes[0]);
            });
        }

        // The assistant's slide properties tool turns off the Next button of the slide its jq query picks.
        [Fact]
        public void ACallOfTheUpdateSlidePropertiesToolTurnsOffTheNextButton()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                var slide = (ElbeLia.Slides.IStorylineSlideBase)slides[0];
                Assert.True(slide.HasNextButton);
                // As 033's module sets it: the edit batch pauses the open story's timeline.
                ProjectFile.TimelineService = new Zaldaren.Timeline.Model.TimelineService();
                IToolResult result;
                try
                {
                    result = jtf.Run(() => helper.CallToolAsync(Call(nameof(UpdateSlidePropertiesTool),
                        "{\"JqQuery\":\"[{id: .slides[0].id}]\",\"Properties\":{\"NextButton\":false}}")));
                }
                finally
                {
                    ProjectFile.TimelineService = null;
                }

                Assert.True(result.IsSuccessful, result.ToolResponse?.ToString());
                Assert.False(slide.HasNextButton);
                Assert.True(((ElbeLia.Slides.IStorylineSlideBase)slides[1]).HasNextButton);
            });
        }

        // The assistant's slide text tool reads the notes of the current slide (text boxes' text needs WPF's text
        // services, which Mono lacks).
        [Fact]
        public void ACallOfTheGetSlideTextToolReadsTheTextOfTheCurrentSlide()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                slides[0].Note = "Plants need light";
                slides[1].Note = "Animals need food";

                var result = jtf.Run(() => helper.CallToolAsync(Call(nameof(GetSlideTextTool), "{}")));
                Assert.True(result.IsSuccessful, result.ToolResponse?.ToString());
                var json = ElbeLia.AI.Utils.JsonHelper.SerializeToJson(result.ToolResponse);
                Assert.Contains("Plants need light", json);
                Assert.Contains(slides[0].UniqueKey, json);
                Assert.DoesNotContain("Animals need food", json);
            });
        }

        // The assistant's variables tool lists where a variable is used: here the trigger of the slide that adjusts it.
        [Fact]
        public void ACallOfTheVariablesToolListsTheTriggerThatUsesTheVariable()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                var create = jtf.Run(() => helper.CallToolAsync(Call(nameof(ProjectVariablesTool),
                    "{\"Action\":\"Create\",\"Name\":\"Score\",\"DataType\":\"Number\",\"Value\":\"0\"}")));
                Assert.True(create.IsSuccessful, create.ToolResponse?.ToString());
                var variable = file.Story.Variables.AsReadOnly().Single(v => v.Name == "Score");
                var trigger = new Zaldaren.Design.Triggers.Trigger();
                slides[1].Triggers.Add(trigger);
                trigger.Data.Action = Zaldaren.Design.Triggers.Action.adjustVar;
                trigger.Data.VariableGuid = variable.Guid;

                var usages = jtf.Run(() => helper.CallToolAsync(Call(nameof(ProjectVariablesTool),
                    "{\"Action\":\"ListUsages\",\"VariableId\":\"" + variable.Guid.ToString("D") + "\"}")));
                Assert.True(usages.IsSuccessful, usages.ToolResponse?.ToString());
                var response = Assert.IsType<ElbeLia.AI.Chat.Tools.Variables.ProjectVariablesToolResponse>(usages.ToolResponse);
                Assert.Equal(slides[1].Guid.ToString("D"), Assert.Single(response.Usages).SlideId);
            });
        }

        // The assistant's variables tool draws a random value only for a number variable: a random text variable is
        // refused and nothing is added to the story.
        [Fact]
        public void ACallOfTheVariablesToolRefusesARandomTextVariable()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                var create = jtf.Run(() => helper.CallToolAsync(Call(nameof(ProjectVariablesTool),
                    "{\"Action\":\"Create\",\"Name\":\"Code\",\"DataType\":\"String\",\"IsRandom\":true,\"RandomMin\":1,\"RandomMax\":9}")));
                Assert.False(create.IsSuccessful);
                Assert.DoesNotContain(file.Story.Variables.AsReadOnly(), v => v.Name == "Code");
            });
        }

        // The assistant's quiz tool checks where the questions go before it writes any: a slide layer is refused
        // with the id of its slide, and a plan-mode call over a slide is accepted and adds nothing. (Building the
        // question slide itself sets text, which needs WPF's text services that Mono lacks.)
        [Fact]
        public void ACallOfTheCreateQuizToolRefusesALayerAsThePlaceForTheQuestions()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                var layer = slides[0].TimeManagerController.NewTimeManager();
                string Args(string targetId, bool planMode) =>
                    "{\"SourceSlideIDs\":[\"" + slides[0].UniqueKey + "\"],\"Distribution\":[{\"Type\":\"Multiple_choice\",\"Amount\":\"1\"}]," +
                    "\"Destination\":{\"Delivery\":\"QuestionSlides\",\"TargetId\":\"" + targetId + "\"},\"TotalQuestions\":1,\"PlanMode\":" + (planMode ? "true" : "false") + "}";

                var onLayer = jtf.Run(() => helper.CallToolAsync(Call(nameof(ElbeLia.AI.Chat.Tools.Quizzes.CreateQuizTool), Args(((ISlideBase)layer).UniqueKey, false))));
                Assert.False(onLayer.IsSuccessful);
                Assert.Contains("'" + slides[0].UniqueKey + "'", (string)onLayer.ToolResponse);

                var plan = jtf.Run(() => helper.CallToolAsync(Call(nameof(ElbeLia.AI.Chat.Tools.Quizzes.CreateQuizTool), Args(slides[0].UniqueKey, true))));
                Assert.True(plan.IsSuccessful, plan.ToolResponse?.ToString());
                Assert.Equal(2, file.Story.Scenes.SelectMany(s => s.Slides).Count());
            });
        }

        // The assistant's JavaScript trigger tool puts an execute-JavaScript trigger on the slide, fired at the event
        // the call names (here when the slide's timeline ends), and answers with its id; a second call with that id
        // rewrites the same trigger.
        [Fact]
        public void ACallOfTheJavaScriptTriggerToolCreatesATriggerThatALaterCallUpdates()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                string Args(string id, string script) =>
                    "{" + (id == null ? "" : "\"Id\":\"" + id + "\",") + "\"SlideId\":\"" + slides[0].UniqueKey +
                    "\",\"Event\":\"OnEnd\",\"Message\":\"Done\",\"JavaScript\":\"" + script + "\",\"TriggerName\":\"Greet\"}";
                const string tool = nameof(ElbeLia.AI.Chat.Tools.Triggers.CreateOrUpdateJavascriptTriggerToolExtended);

                var created = jtf.Run(() => helper.CallToolAsync(Call(tool, Args(null, "alert('hi');"))));
                Assert.True(created.IsSuccessful, created.ToolResponse?.ToString());
                var trigger = Assert.Single(slides[0].Triggers);
                Assert.Equal(Zaldaren.Design.Triggers.Action.executeJavaScript, trigger.Data.Action);
                Assert.Equal("OnEnd", trigger.Data.OnStringEvent);
                Assert.Equal("alert('hi');", trigger.Data.JavaScript);
                Assert.Contains(trigger.UniqueKey, System.Text.Json.JsonSerializer.Serialize(created.ToolResponse));

                var updated = jtf.Run(() => helper.CallToolAsync(Call(tool, Args(trigger.UniqueKey, "alert('bye');"))));
                Assert.True(updated.IsSuccessful, updated.ToolResponse?.ToString());
                Assert.Same(trigger, Assert.Single(slides[0].Triggers));
                Assert.Equal("alert('bye');", trigger.Data.JavaScript);
            });
        }

        // The assistant's slide layer tool adds a named layer with the properties the call sets, refuses a second
        // layer of that name, and moves a layer to the bottom of the stack.
        [Fact]
        public void ACallOfTheSlideLayersToolAddsANamedLayerAndReordersTheStack()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                const string tool = nameof(ElbeLia.AI.Chat.Tools.SlideLayers.ManageSlideLayersTool);
                string Add(string name) => "{\"SlideId\":\"" + slides[0].UniqueKey + "\",\"Operation\":\"Add\",\"NewName\":\"" + name +
                                           "\",\"LayerSettings\":{\"HideOtherSlideLayers\":true}}";

                Assert.True(jtf.Run(() => helper.CallToolAsync(Call(tool, Add("Popup")))).IsSuccessful);
                var popup = Assert.Single(slides[0].SubSlides);
                Assert.Equal("Popup", popup.DisplayName);
                Assert.True(popup.StopOtherSubSlides);
                Assert.False(jtf.Run(() => helper.CallToolAsync(Call(tool, Add("popup")))).IsSuccessful);

                Assert.True(jtf.Run(() => helper.CallToolAsync(Call(tool, Add("Hint")))).IsSuccessful);
                var hint = slides[0].SubSlides.Single(layer => layer.DisplayName == "Hint");
                var moved = jtf.Run(() => helper.CallToolAsync(Call(tool, "{\"SlideId\":\"" + slides[0].UniqueKey +
                    "\",\"Operation\":\"Reorder\",\"LayerId\":\"" + hint.UniqueKey + "\",\"ReorderStep\":\"Bottom\"}")));
                Assert.True(moved.IsSuccessful, moved.ToolResponse?.ToString());
                Assert.Equal(new[] { "Hint", "Popup" }, slides[0].SubSlides.OrderBy(layer => layer.Index).Select(layer => layer.DisplayName));
            });
        }

        // The assistant's motion path tool gives a shape a line motion path played by a Move trigger when the
        // timeline starts (no trigger in the call), and its delete removes the path with that trigger.
        [Fact]
        public void ACallOfTheMotionPathToolAddsAPathWithItsTriggerAndDeletesBoth()
        {
            InNewStory((helper, jtf, file, slides) =>
            {
                Zaldaren.Design.Shapes.Picture picture;
                using (var image = new System.Drawing.Bitmap(40, 30))
                {
                    picture = ShapeFactory.Create<Zaldaren.Design.Shapes.Picture>(shape => shape.Initialize(slides[0], image));
                }

                slides[0].Shapes.Add(picture);
                const string tool = nameof(ElbeLia.AI.Chat.Tools.Animations.CreateOrUpdateMotionPathTool);
                var added = jtf.Run(() => helper.CallToolAsync(Call(tool, "{\"ActionTitle\":\"Motion path added\",\"ActionDescription\":\"Line\"," +
                    "\"TargetShapeId\":\"" + picture.UniqueKey + "\",\"MotionPathType\":\"Line\",\"MotionPathDirection\":\"Right\",\"EasingSpeed\":\"Medium\"}")));
                Assert.True(added.IsSuccessful, added.ToolResponse?.ToString());
                var path = Assert.IsAssignableFrom<Zaldaren.Design.Shapes.MotionPaths.ILineMotionPath>(Assert.Single(picture.Animations.MotionPaths));
                Assert.Equal(Zaldaren.Enums.MotionPathDirection.Right, path.Direction);
                var trigger = Assert.Single(picture.Triggers);
                Assert.Equal(Zaldaren.Design.Triggers.Action.Move, trigger.Data.Action);
                Assert.Equal("OnStart", trigger.Data.OnStringEvent);
                Assert.Equal(path.Guid, trigger.Data.MotionPathGuid);

                var deleted = jtf.Run(() => helper.CallToolAsync(Call(tool, "{\"ActionTitle\":\"Motion path removed\",\"ActionDescription\":\"\"," +
                    "\"TargetShapeId\":\"" + picture.UniqueKey + "\",\"MotionPathShapeId\":\"" + path.UniqueKey + "\",\"Delete\":true}")));
                Assert.True(deleted.IsSuccessful, deleted.ToolResponse?.ToString());
                Assert.Empty(picture.Animations.MotionPaths);
                Assert.Empty(picture.Triggers);
            });
        }

        /// <summary>
        /// Runs <paramref name="test"/> over a new story of two slides, with the slide and scene tools
        /// registered as 083's module registers them.
        /// </summary>
        private void InNewStory(Action<ToolHelper, JoinableTaskFactory, ElbeLia.StoryFile, System.Collections.Generic.List<ISlide>> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var context = new StoryContext();
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.Register(_ => ProjectProvider.Instance).SingleInstance().As<IProjectProvider>();
                b.RegisterType<ElbeLia.Localization.TranslationActivity>().As<ElbeLia.Localization.ITranslationActivity>().SingleInstance();
                b.RegisterType<ElbeLia.Localization.TranslationProgressTracker>().As<ElbeLia.Localization.ITranslationProgressTracker>().SingleInstance();
                b.RegisterType<ElbeLia.Localization.RunningTranslationUndoGate>().As<Zaldaren.Design.Localization.ITranslationUndoGate>().SingleInstance();
                b.RegisterInstance(new JoinableTaskContext().Factory).As<JoinableTaskFactory>();
                b.RegisterInstance(context).As<IStorylineContext>();
                b.RegisterType<ElbeLia.AI.Utils.TokenReplacer>().AsSelf();
                b.RegisterType<SchemaGenerator>().AsImplementedInterfaces();
                b.RegisterType<ToolHelper>().AsSelf();
                b.RegisterType<ProjectModelHelper>().AsSelf().SingleInstance();
                b.RegisterType<SceneOperationsHelper>().AsSelf().SingleInstance();
                b.RegisterType<SlideOperationsHelper>().AsSelf().SingleInstance();
                b.RegisterType<SlidePropertiesHelper>().AsSelf().SingleInstance();
                b.RegisterType<ElbeLia.AI.Chat.Tools.JQ.JqEngine>().AsSelf().SingleInstance();
                b.RegisterType<UpdateSlidesTool>().As<ITool>().Named<ITool>(nameof(UpdateSlidesTool));
                b.RegisterType<UpdateSlidePropertiesTool>().As<ITool>().Named<ITool>(nameof(UpdateSlidePropertiesTool));
                b.RegisterType<UpdateScenesTool>().As<ITool>().Named<ITool>(nameof(UpdateScenesTool));
                // As 033's container registers them: the text engine that text boxes lay out with, the story's services.
                b.RegisterModule<Zaldaren.Text.Forms.Module>();
                b.RegisterModule<ElbeLia.StoryModule>();
                b.RegisterType<TextEditorHelper>().AsSelf().SingleInstance();
                b.RegisterType<ElbeLia.AI.Chat.ChatAnalyticsReporter>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<ElbeLia.AI.Utils.PreviewHelper>().AsSelf().SingleInstance();
                b.RegisterType<GetSlideTextTool>().As<ITool>().Named<ITool>(nameof(GetSlideTextTool));
                                b.RegisterType<ProjectVariablesTool>().As<ITool>().Named<ITool>(nameof(ProjectVariablesTool));
                b.RegisterType<ElbeLia.AI.Chat.Context.ContextProvider>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<NoSelection>().AsImplementedInterfaces();
                b.RegisterType<QuestionService>().As<IQuestionService>();
                b.RegisterType<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.QuizContextService>().AsSelf();
                b.RegisterType<WrittenQuestion>().As<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.IQuizQuestionGenerator>();
                b.RegisterType<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.CreateQuizWorkflow>().AsSelf();
                b.RegisterType<ElbeLia.AI.Chat.Tools.Quizzes.CreateQuizTool>().As<ITool>().Named<ITool>(nameof(ElbeLia.AI.Chat.Tools.Quizzes.CreateQuizTool));
                // The JavaScript trigger tool and its card, as 083's module registers them. The triggers panel and its
                // wizard are WPF (Mono can't load them): the program's operations without a panel, and no wizard.
                b.RegisterType<ElbeLia.Triggers.Internal.DummyTriggerOperations>().As<Zaldaren.Design.Triggers.ITriggerOperations>();
                b.RegisterInstance(new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<Zaldaren.Design.Triggers.ITriggerWizardLauncher>())
                    .As<Zaldaren.Design.Triggers.ITriggerWizardLauncher>();
                // As 083's module registers it (the test thread has no synchronization context: the current thread).
                b.Register(_ => (System.Reactive.Concurrency.IScheduler)System.Reactive.Concurrency.Scheduler.CurrentThread).As<System.Reactive.Concurrency.IScheduler>();
                b.RegisterType<ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.ToolViewModelFactory>().AsSelf().SingleInstance();
                b.RegisterType<ElbeLia.AI.Chat.Tools.Triggers.JavaScriptTriggerToolViewModelService>().AsSelf().SingleInstance();
                b.RegisterType<ElbeLia.AI.Chat.Tools.Triggers.JavascriptTriggerActiveBlockCoordinator>().AsSelf().SingleInstance();
                b.RegisterType<ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel>()
                    .Keyed<ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.Triggers.Results.JavaScriptTriggerToolResult));
                b.RegisterType<ElbeLia.AI.Chat.Tools.Animations.CreateOrUpdateMotionPathTool>().As<ITool>().Named<ITool>(nameof(ElbeLia.AI.Chat.Tools.Animations.CreateOrUpdateMotionPathTool));
                b.RegisterType<ElbeLia.AI.Chat.Tools.SlideLayers.ManageSlideLayersTool>().As<ITool>().Named<ITool>(nameof(ElbeLia.AI.Chat.Tools.SlideLayers.ManageSlideLayersTool));
                b.RegisterType<ElbeLia.AI.Chat.Tools.Triggers.CreateOrUpdateJavascriptTriggerToolExtended>().As<ITool>().Named<ITool>(nameof(ElbeLia.AI.Chat.Tools.Triggers.CreateOrUpdateJavascriptTriggerToolExtended));
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    var file = new ElbeLia.StoryFile();
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));
                    var command = new ElbeLia.Commands.NewSlideCommand();
                    command.Update();
                    command.Execute(Array.Empty<object>());
                    command.Execute(Array.Empty<object>());
                    var slides = file.Story.Scenes.SelectMany(s => s.Slides).OrderBy(s => s.Index).ToList();
                    Assert.Equal(2, slides.Count);
                    context.Project = file.Story;
                    context.CurrentSlide = slides[0];
                    // As 033's module and the editor set them: an edit batch (a new shape, a tool's changes) pauses the
                    // open story's timeline, and a shape's new timing goes through the slide's timeline.
                    ProjectFile.TimelineService ??= new Zaldaren.Timeline.Model.TimelineService();
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = new ElbeLia.CommandLineTimelineServiceProvider();
                    test(scope.Resolve<ToolHelper>(), scope.Resolve<JoinableTaskFactory>(), file, slides);
                    file.Close();
                }
                finally
                {
                    ProjectFile.TimelineService = null;
                    Zaldaren.Timeline.Model.TimelineContext.TimelineServiceProvider = null;
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        private static ChatToolCall Call(string arguments) => Call(nameof(UndoRedoTool), arguments);

        private static ChatToolCall Call(string tool, string arguments) => new ChatToolCall
        {
            Id = "call-1",
            Function = new ChatToolCallFunction { Name = tool, Arguments = arguments },
        };

        /// <summary>The main window's selection of scenes and slides (none), which the assistant's context reads.</summary>
        private sealed class NoSelection : ISelectedSlidesProvider, ISelectedScenesProvider
        {
            public IObservable<System.Reactive.Unit> WhenSelectionChanged => System.Reactive.Linq.Observable.Never<System.Reactive.Unit>();
            public System.Collections.Generic.IEnumerable<ISlide> SelectedSlides => Array.Empty<ISlide>();
            public System.Collections.Generic.IEnumerable<IScene> SelectedScenes => Array.Empty<IScene>();
        }

        /// <summary>
        /// The quiz's question writer (a language model in the program): the multiple-choice question it wrote from
        /// the one source slide for the one distribution entry.
        /// </summary>
        private sealed class WrittenQuestion : ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.IQuizQuestionGenerator
        {
            public System.Threading.Tasks.Task<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.QuizGenerationResult> GenerateAsync(
                ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.QuizContext sourceContent,
                System.Collections.Generic.IReadOnlyCollection<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Distribution> distributions,
                int totalQuestions,
                string specialInstructions,
                System.Collections.Generic.IReadOnlyCollection<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions.BaseQuestion> previousQuestions,
                IProgress<ElbeLia.AI.Chat.ChatActivity> activityReporter,
                System.Threading.CancellationToken cancellationToken)
            {
                var question = new ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions.MultipleChoiceQuestion
                {
                    QuestionText = "What do plants make from light?",
                    QuestionTopic = new[] { "photosynthesis" },
                    SourceIds = new[] { Assert.Single(sourceContent.Slides).Id },
                    TypedOptions = new System.Collections.Generic.List<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options.Choice>
                    {
                        new() { Text = "Sugar", Correct = true },
                        new() { Text = "Salt" },
                        new() { Text = "Sand" },
                    },
                };
                return System.Threading.Tasks.Task.FromResult(new ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.QuizGenerationResult(
                    null,
                    new System.Collections.Generic.Dictionary<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Distribution, ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions.BaseQuestion[]>
                    {
                        [Assert.Single(distributions)] = new ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions.BaseQuestion[] { question },
                    }));
            }
        }

        /// <summary>The program's context of the open story, as the assistant's tools read it.</summary>
        internal sealed class StoryContext : IStorylineContext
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
