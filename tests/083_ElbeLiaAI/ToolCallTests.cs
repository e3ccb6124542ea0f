using System;
using System.Linq;
using Autofac;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.Scenes;
using ElbeLia.AI.Chat.Tools.Slides;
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
                    test(scope.Resolve<ToolHelper>(), scope.Resolve<JoinableTaskFactory>(), file, slides);
                    file.Close();
                }
                finally
                {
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
