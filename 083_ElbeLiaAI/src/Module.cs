/*
 * Registers the AI assistant's components with an Autofac container. These cover audio and voice
 * services, the chat UI and its markdown command handlers, project-editing helpers, the
 * assistant's tools, the cards that show tool results, and the quiz and image-edit workflows.
 * Nothing is built here: Autofac creates each component when it is resolved and fills its
 * constructor from whatever is registered in the same container. Each line picks a lifetime, where
 * SingleInstance means one shared object for the container and no lifetime means a new object on
 * every resolve. Tools can be fetched as a collection of ITool or one by one by name, and result
 * cards are looked up by the result's Type.
 */
using System;
using ElbeLia.Ai;
using ElbeLia.Ai.Audio;
namespace ElbeLia.AI;
using ContentStagingTestTool = ElbeLia.AI.Chat.Tools.Utilities.ContentStagingTestTool;
using CreateOrUpdateJavascriptTriggerTool = ElbeLia.AI.Chat.Tools.Triggers.CreateOrUpdateJavascriptTriggerTool;
using CreateOrUpdateJavascriptTriggerToolExtended = ElbeLia.AI.Chat.Tools.Triggers.CreateOrUpdateJavascriptTriggerToolExtended;
using EditTriggerTool = ElbeLia.AI.Chat.Tools.Triggers.EditTriggerTool;
using FetchThemeColorsTool = ElbeLia.AI.Chat.Tools.Themes.FetchThemeColorsTool;
using GenerateAudioSfxTool = ElbeLia.AI.Chat.Tools.AiAudio.GenerateAudioSfxTool;
using GenerateAudioTtsTool = ElbeLia.AI.Chat.Tools.AiAudio.GenerateAudioTtsTool;
using GenerateCCTool = ElbeLia.AI.Chat.Tools.CC.GenerateCCTool;
using GenerateImageTool = ElbeLia.AI.Chat.Tools.Images.GenerateImageTool;
using GetHighlightablesTool = ElbeLia.AI.Chat.Tools.DocumentationAndHelp.GetHighlightablesTool;
using GetMasterSlidesContextTool = ElbeLia.AI.Chat.Tools.SlideContext.GetMasterSlidesContextTool;
using GetSlideContextTool = ElbeLia.AI.Chat.Tools.SlideContext.GetSlideContextTool;
using GetSlidesContextTool = ElbeLia.AI.Chat.Tools.SlideContext.GetSlidesContextTool;
using GetTranscriptionTool = ElbeLia.AI.Chat.Tools.CC.GetTranscriptionTool;
using HiddenNoteTool = ElbeLia.AI.Chat.Tools.Utilities.HiddenNoteTool;
using JavascriptTriggerActiveBlockCoordinator = ElbeLia.AI.Chat.Tools.Triggers.JavascriptTriggerActiveBlockCoordinator;
using ProjectVariablesTool = ElbeLia.AI.Chat.Tools.Variables.ProjectVariablesTool;
using ShowMeTool = ElbeLia.AI.Chat.Tools.DocumentationAndHelp.ShowMeTool;
using TriggerTargetHelper = ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerTargetHelper;
using UpdateSlideTool = ElbeLia.AI.Chat.Tools.UpdateSlideTool;
using UpdateThemeColorsTool = ElbeLia.AI.Chat.Tools.Themes.UpdateThemeColorsTool;

using System.Reflection;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Avatars;
using ElbeLia.AI.Chat;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Commands;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.AiAudio;
using ElbeLia.AI.Chat.Tools.AiAudioV2;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Services;
using ElbeLia.AI.Chat.Tools.Animations;
using ElbeLia.AI.Chat.Tools.CC;
using ElbeLia.AI.Chat.Tools.ContentGenerators;
using ElbeLia.AI.Chat.Tools.DocumentationAndHelp;
using ElbeLia.AI.Chat.Tools.Images;
using ElbeLia.AI.Chat.Tools.JQ;
using ElbeLia.AI.Chat.Tools.Localization;
using ElbeLia.AI.Chat.Tools.MasterLayouts;
using ElbeLia.AI.Chat.Tools.Navigation;
using ElbeLia.AI.Chat.Tools.Preview;
using ElbeLia.AI.Chat.Tools.QuestionSettings;
using ElbeLia.AI.Chat.Tools.Quizzes;
using ElbeLia.AI.Chat.Tools.References;
using ElbeLia.AI.Chat.Tools.Scenes;
using ElbeLia.AI.Chat.Tools.Shapes;
using ElbeLia.AI.Chat.Tools.SlideContext;
using ElbeLia.AI.Chat.Tools.Slides;
using ElbeLia.AI.Chat.Tools.Themes;
using ElbeLia.AI.Chat.Tools.Triggers;
using ElbeLia.AI.Chat.Tools.Utilities;
using ElbeLia.AI.Chat.Tools.Variables;
using ElbeLia.AI.Chat.Tools.Writer;
using ElbeLia.AI.Chat.Tools.Writer.Document;
using ElbeLia.AI.Chat.UI;
using ElbeLia.AI.Chat.UI.Data;
using ElbeLia.AI.Chat.UI.View;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuiz;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateSummary;
using ElbeLia.AI.Chat.UI.ViewModel.StaticViewModels;
using ElbeLia.AI.Utils;
using Autofac;

/// <summary>
/// Autofac calls Load with the builder this module was registered on, so these registrations sit
/// beside whatever other modules add to the same builder. The global:: prefix makes the base type
/// bind from the root namespace, so nothing named Autofac under the ElbeLia namespaces can capture
/// it.
/// </summary>
public class Module : global::Autofac.Module
{
    /// <summary>
    /// Order matters only where one service has several registrations. A single resolve returns the
    /// one registered last, while a collection resolve returns all of them in registration order.
    /// </summary>
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        // AsImplementedInterfaces exposes the class only through its interfaces, so asking the
        // container for AiAudioManager by its class type would fail. SingleInstance makes every
        // consumer share one manager.
        builder.RegisterType<AiAudioManager>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<AiAudioDialogLauncher>().AsImplementedInterfaces().SingleInstance();
        // No lifetime is given, so each component that depends on this reporter gets its own new
        // instance.
        builder.RegisterType<AiAudioAnalyticsReporter>().AsImplementedInterfaces();
        // Both voice classes are single shared instances and can be reached only through the
        // interfaces they implement.
        builder.RegisterType<AiVoicesProvider>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<AiVoicesManager>().AsImplementedInterfaces().SingleInstance();
        // The container never constructs the player. The lambda runs on each resolve and hands
        // back whatever AiAudioPlayer.Instance holds at that moment.
        builder
            .Register(_ => AiAudioPlayer.Instance)
            .As<IAiAudioPlayer>();
        // RegisterInstance gives every consumer the same object, here the system clock. A
        // TimeProvider registered later, such as a fake clock, would take its place for single
        // resolves because the last registration wins.
        builder.RegisterInstance(TimeProvider.System).As<TimeProvider>();
        // The scheduler ObserveOnCurrentScheduler hands the assistant's message subscriptions to: that
        // of the resolving thread's synchronization context (the UI thread's, where the tools and
        // cards subscribe), else the current thread.
        builder.Register(_ => System.Threading.SynchronizationContext.Current is { } context
                ? new System.Reactive.Concurrency.SynchronizationContextScheduler(context)
                : (System.Reactive.Concurrency.IScheduler)System.Reactive.Concurrency.Scheduler.CurrentThread)
            .As<System.Reactive.Concurrency.IScheduler>();
        // TtsModels is one shared instance, reachable only through its interfaces.
        builder.RegisterType<TtsModels>().AsImplementedInterfaces().SingleInstance();
        // The registry is exposed only as IDeferredToolCallRegistry and as one instance, so every
        // component that records or looks up deferred tool calls sees the same registry.
        builder.RegisterType<DeferredToolCallRegistry>().As<IDeferredToolCallRegistry>().SingleInstance();
        // The markdown command and link handlers are registered AsSelf, so consumers must inject
        // the concrete classes. Each is one instance shared container-wide.
        builder.RegisterType<PromptMarkdownCommandHandler>().AsSelf().SingleInstance();
        builder.RegisterType<DeferredToolCallMarkdownCommandHandler>().AsSelf().SingleInstance();
        builder.RegisterType<ReplyMarkdownCommandHandler>().AsSelf().SingleInstance();
        builder.RegisterType<NavigateMarkdownLinkCommandHandler>().AsSelf().SingleInstance();
        builder.RegisterType<SlidePropertiesMarkdownLinkCommandHandler>().AsSelf().SingleInstance();
        builder.RegisterType<LanguageMarkdownLinkCommandHandler>().AsSelf().SingleInstance();
        // AutoActivate makes Autofac create ChatMarkdownDefaults as soon as the container is
        // built, even if nothing depends on it. Without it, whatever its constructor sets up would
        // wait for the first resolve, or never happen if nothing asked for it.
        builder.RegisterType<ChatMarkdownDefaults>().AsSelf().SingleInstance().AutoActivate();
        // Each resolve builds a new control, while the view model on the next line is a single
        // instance. Any controls that take the view model therefore share its state.
        builder.RegisterType<ChatControl>().AsImplementedInterfaces();
        builder.RegisterType<ChatControlViewModel>().AsImplementedInterfaces().SingleInstance();
        // A fresh attachment view model is built on every resolve.
        builder.RegisterType<ChatAttachmentViewModel>().AsSelf();
        builder.RegisterType<ChatUndoRedoWakeTracker>().As<IChatUndoRedoWakeTracker>().SingleInstance();
        // FastTriage and HighlightIntentClassifier are shared singletons injected by their
        // concrete types, since AsSelf registers no interface.
        builder.RegisterType<FastTriage>().AsSelf().SingleInstance();
        builder.RegisterType<HighlightIntentClassifier>().AsSelf().SingleInstance();
        // ChatManager, ChatCommandService, AgencyManager and ContextProvider are singletons
        // exposed only through their interfaces. A constructor that names one of these classes
        // directly cannot be satisfied.
        builder.RegisterType<ChatManager>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<ChatCommandService>().AsImplementedInterfaces().SingleInstance();
        // A consumer asking for IEnumerable<IChatCommand> receives every IChatCommand registration
        // in the container. This module contributes only ClearChatCommand, and since it has no
        // lifetime, each such enumeration builds a new command.
        builder.RegisterType<ClearChatCommand>().As<IChatCommand>();
        builder.RegisterType<AgencyManager>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<ContextProvider>().AsImplementedInterfaces().SingleInstance();
        // The four writer classes are AsSelf singletons, so each is injected by its class name and
        // one instance serves every consumer.
        builder.RegisterType<WriterDocumentConverter>().AsSelf().SingleInstance();
        builder.RegisterType<WriterTargetResolver>().AsSelf().SingleInstance();
        builder.RegisterType<WriterTextApplier>().AsSelf().SingleInstance();
        builder.RegisterType<WriterTextMutationService>().AsSelf().SingleInstance();
        builder.RegisterType<AssistantEnvironmentContextProvider>().As<IAssistantEnvironmentContextProvider>().SingleInstance();
        builder.RegisterType<HiddenNoteService>().As<IHiddenNoteService>().SingleInstance();
        builder.RegisterType<PendingModeSwitchService>().As<IPendingModeSwitchService>().SingleInstance();
        // The project-model helpers are shared singletons. The alias at the top binds
        // TriggerTargetHelper to the ProjectModel.Triggers type.
        builder.RegisterType<TriggerTargetHelper>().AsSelf().SingleInstance();
        builder.RegisterType<ProjectModelHelper>().AsSelf().SingleInstance();
        builder.RegisterType<SceneOperationsHelper>().AsSelf().SingleInstance();
        builder.RegisterType<SlideOperationsHelper>().AsSelf().SingleInstance();
        builder.RegisterType<SlidePropertiesHelper>().AsSelf().SingleInstance();
        builder.RegisterType<ElbeLia.AI.Chat.Tools.MasterLayouts.MasterLayoutOperationsHelper>().AsSelf().SingleInstance();
        builder.RegisterType<SchemaGenerator>().AsImplementedInterfaces();
        builder.RegisterType<AssistantBubbleViewModel>().AsSelf();
        // PromptHistory has no lifetime, so every component that injects it gets a separate
        // instance. Making it SingleInstance would share whatever it records across all of them.
        builder.RegisterType<PromptHistory>().AsImplementedInterfaces();
        builder.RegisterType<TokenReplacer>().AsSelf();
        builder.RegisterType<ChatAnalyticsReporter>().AsImplementedInterfaces().SingleInstance();
        builder.RegisterType<TextEditorHelper>().AsSelf().SingleInstance();
        // PreviewHelper is exposed both as itself and as IPreviewLauncher. With SingleInstance
        // both services resolve to the same object, so state set through one is visible through
        // the other.
        builder.RegisterType<PreviewHelper>().AsSelf().As<IPreviewLauncher>().SingleInstance();
        builder.RegisterType<ToolViewModelFactory>().AsSelf().SingleInstance();
        builder.RegisterType<AiConnectImagesHelper>().AsSelf().SingleInstance();
        builder.RegisterType<AiAnalyticsHelper>().AsSelf().SingleInstance();
        builder.RegisterType<EditImageIterationService>().AsSelf().SingleInstance();
        // Two classes share the name AudioIterationService, one in the AiAudio namespace and one
        // in AiAudioV2.Services, and the full names keep them apart. Both are AsSelf singletons,
        // so a consumer gets the one matching the type it injects, and the two never share an
        // instance.
        builder.RegisterType<ElbeLia.AI.Chat.Tools.AiAudio.AudioIterationService>().AsSelf().SingleInstance();
        builder.RegisterType<ElbeLia.AI.Chat.Tools.AiAudioV2.Services.AudioIterationService>().AsSelf().SingleInstance();
        builder.RegisterType<VoiceResolver>().AsSelf().SingleInstance();
        builder.RegisterType<FavoriteOfferTracker>().AsSelf().SingleInstance();
        builder.RegisterType<AiGeneratedImageStageService>().As<IAiGeneratedImageStageService>().SingleInstance();
        builder.RegisterType<JavaScriptTriggerToolViewModelService>().AsSelf().SingleInstance();
        // The trigger block coordinator and the highlight session are singletons, so anything they
        // track is shared by every tool and view model that injects them.
        builder.RegisterType<JavascriptTriggerActiveBlockCoordinator>().AsSelf().SingleInstance();
        builder.RegisterType<ShowMeHighlightSession>().AsSelf().SingleInstance();
        builder.RegisterType<AiChatExperimentalFeaturesEnabledState>().AsImplementedInterfaces().SingleInstance();
        // The info header view model is built anew on every resolve.
        builder.RegisterType<AiChatInfoHeaderViewModel>().AsSelf();

        // Each tool is registered two ways. As<ITool> adds it to the collection returned for
        // IEnumerable<ITool>, and Named<ITool> lets it be resolved alone by its class name, which
        // nameof turns into a plain string such as "CreateOrUpdateJavascriptTriggerTool". Tools
        // have no lifetime, so every resolve or enumeration builds new tool objects. If two
        // registrations shared a name, a lookup by that name would return the one registered last.
        builder.RegisterType<CreateOrUpdateJavascriptTriggerTool>().As<ITool>().Named<ITool>(nameof(CreateOrUpdateJavascriptTriggerTool));
        builder.RegisterType<CreateOrUpdateJavascriptTriggerToolExtended>().As<ITool>().Named<ITool>(nameof(CreateOrUpdateJavascriptTriggerToolExtended));
        builder.RegisterType<GetSlideContextTool>().As<ITool>().Named<ITool>(nameof(GetSlideContextTool));
        builder.RegisterType<GetSlideTextTool>().As<ITool>().Named<ITool>(nameof(GetSlideTextTool));
        builder.RegisterType<GetMasterSlidesContextTool>().As<ITool>().Named<ITool>(nameof(GetMasterSlidesContextTool));
        builder.RegisterType<GetSlidesContextTool>().As<ITool>().Named<ITool>(nameof(GetSlidesContextTool));
        builder.RegisterType<GetShapeTextTool>().As<ITool>().Named<ITool>(nameof(GetShapeTextTool));
        builder.RegisterType<UpdateShapeTool>().As<ITool>().Named<ITool>(nameof(UpdateShapeTool));
        builder.RegisterType<EditTriggerTool>().As<ITool>().Named<ITool>(nameof(EditTriggerTool));
        builder.RegisterType<GenerateAudioSfxTool>().As<ITool>().Named<ITool>(nameof(GenerateAudioSfxTool));
        builder.RegisterType<GenerateAudioTtsTool>().As<ITool>().Named<ITool>(nameof(GenerateAudioTtsTool));
        builder.RegisterType<GetVoicesTool>().As<ITool>().Named<ITool>(nameof(GetVoicesTool));
        builder.RegisterType<GetAudioShapesTool>().As<ITool>().Named<ITool>(nameof(GetAudioShapesTool));
        builder.RegisterType<AddSharedVoiceTool>().As<ITool>().Named<ITool>(nameof(AddSharedVoiceTool));
        builder.RegisterType<SearchVoiceLibraryTool>().As<ITool>().Named<ITool>(nameof(SearchVoiceLibraryTool));
        builder.RegisterType<GetTtsModelsTool>().As<ITool>().Named<ITool>(nameof(GetTtsModelsTool));
        builder.RegisterType<GetTtsAudioTagsTool>().As<ITool>().Named<ITool>(nameof(GetTtsAudioTagsTool));
        builder.RegisterType<GenerateAiAudioTool>().As<ITool>().Named<ITool>(nameof(GenerateAiAudioTool));
        builder.RegisterType<InsertGeneratedAudioTool>().As<ITool>().Named<ITool>(nameof(InsertGeneratedAudioTool));
        // The V2 audio tools are registered alongside the first-generation audio tools under
        // distinct class names. Both sets therefore appear together in IEnumerable<ITool>, and
        // nothing in this module filters between them.
        builder.RegisterType<GenerateAiAudioV2Tool>().As<ITool>().Named<ITool>(nameof(GenerateAiAudioV2Tool));
        builder.RegisterType<GetAudioShapesV2Tool>().As<ITool>().Named<ITool>(nameof(GetAudioShapesV2Tool));
        builder.RegisterType<GetSlideTextV2Tool>().As<ITool>().Named<ITool>(nameof(GetSlideTextV2Tool));
        builder.RegisterType<GetTtsAudioTagsV2Tool>().As<ITool>().Named<ITool>(nameof(GetTtsAudioTagsV2Tool));
        builder.RegisterType<GetTtsModelsV2Tool>().As<ITool>().Named<ITool>(nameof(GetTtsModelsV2Tool));
        builder.RegisterType<GetVoicesV2Tool>().As<ITool>().Named<ITool>(nameof(GetVoicesV2Tool));
        builder.RegisterType<InsertGeneratedAudioV2Tool>().As<ITool>().Named<ITool>(nameof(InsertGeneratedAudioV2Tool));
        builder.RegisterType<SearchCommunityVoicesTool>().As<ITool>().Named<ITool>(nameof(SearchCommunityVoicesTool));
        builder.RegisterType<SetVoiceFavoriteTool>().As<ITool>().Named<ITool>(nameof(SetVoiceFavoriteTool));
        builder.RegisterType<CreateOrUpdateTextTool>().As<ITool>().Named<ITool>(nameof(CreateOrUpdateTextTool));
        builder.RegisterType<ProposeWriterTextTool>().As<ITool>().Named<ITool>(nameof(ProposeWriterTextTool));
        builder.RegisterType<AgentDescriptionsTool>().As<ITool>().Named<ITool>(nameof(AgentDescriptionsTool));
        builder.RegisterType<ConfirmModeSwitchTool>().As<ITool>().Named<ITool>(nameof(ConfirmModeSwitchTool));
        builder.RegisterType<OfferModeSwitchTool>().As<ITool>().Named<ITool>(nameof(OfferModeSwitchTool));
        builder.RegisterType<HighlightRibbonTool>().As<ITool>().Named<ITool>(nameof(HighlightRibbonTool));
        builder.RegisterType<HiddenNoteTool>().As<ITool>().Named<ITool>(nameof(HiddenNoteTool));
        builder.RegisterType<ProjectVariablesTool>().As<ITool>().Named<ITool>(nameof(ProjectVariablesTool));
        builder.RegisterType<PreviewTool>().As<ITool>().Named<ITool>(nameof(PreviewTool));
        builder.RegisterType<FetchThemeColorsTool>().As<ITool>().Named<ITool>(nameof(FetchThemeColorsTool));
        builder.RegisterType<SelectThemeColorsTool>().As<ITool>().Named<ITool>(nameof(SelectThemeColorsTool));
        builder.RegisterType<UpdateThemeColorsTool>().As<ITool>().Named<ITool>(nameof(UpdateThemeColorsTool));
        builder.RegisterType<QuestionSettingsTool>().As<ITool>().Named<ITool>(nameof(QuestionSettingsTool));
        builder.RegisterType<FetchQuestionBanksTool>().As<ITool>().Named<ITool>(nameof(FetchQuestionBanksTool));
        builder.RegisterType<GetQuestionTool>().As<ITool>().Named<ITool>(nameof(GetQuestionTool));
        builder.RegisterType<AddQuestionBankSlideTool>().As<ITool>().Named<ITool>(nameof(AddQuestionBankSlideTool));
        builder.RegisterType<GenerateCCTool>().As<ITool>().Named<ITool>(nameof(GenerateCCTool));
        builder.RegisterType<OpenClosedCaptionsEditorTool>().As<ITool>().Named<ITool>(nameof(OpenClosedCaptionsEditorTool));
        builder.RegisterType<DeleteCaptionsTool>().As<ITool>().Named<ITool>(nameof(DeleteCaptionsTool));
        builder.RegisterType<DeleteTriggerTool>().As<ITool>().Named<ITool>(nameof(DeleteTriggerTool));
        builder.RegisterType<DeleteShapeTool>().As<ITool>().Named<ITool>(nameof(DeleteShapeTool));
        builder.RegisterType<UndoRedoTool>().As<ITool>().Named<ITool>(nameof(UndoRedoTool));
        builder.RegisterType<GetHighlightablesTool>().As<ITool>().Named<ITool>(nameof(GetHighlightablesTool));
        builder.RegisterType<ShowMeTool>().As<ITool>().Named<ITool>(nameof(ShowMeTool));
        builder.RegisterType<UpdateSlideTool>().As<ITool>().Named<ITool>(nameof(UpdateSlideTool));
        // nameof on a fully qualified type yields only the last identifier, so this tool's name is
        // "ManageSlideLayersTool", the same form as the tools registered by short name.
        builder.RegisterType<ElbeLia.AI.Chat.Tools.SlideLayers.ManageSlideLayersTool>().As<ITool>().Named<ITool>(nameof(ElbeLia.AI.Chat.Tools.SlideLayers.ManageSlideLayersTool));
        builder.RegisterType<ElbeLia.AI.Chat.Tools.SlideLayers.MoveShapesToSlideLayerTool>().As<ITool>().Named<ITool>(nameof(ElbeLia.AI.Chat.Tools.SlideLayers.MoveShapesToSlideLayerTool));
        builder.RegisterType<UpdateScenesTool>().As<ITool>().Named<ITool>(nameof(UpdateScenesTool));
        builder.RegisterType<UpdateSlidesTool>().As<ITool>().Named<ITool>(nameof(UpdateSlidesTool));
        builder.RegisterType<UpdateSlidePropertiesTool>().As<ITool>().Named<ITool>(nameof(UpdateSlidePropertiesTool));
        builder.RegisterType<UpdateMasterLayoutsTool>().As<ITool>().Named<ITool>(nameof(UpdateMasterLayoutsTool));
        builder.RegisterType<CourseNavigationTool>().As<ITool>().Named<ITool>(nameof(CourseNavigationTool));
        builder.RegisterType<NavigationLinksTestTool>().As<ITool>().Named<ITool>(nameof(NavigationLinksTestTool));
        builder.RegisterType<FindReferencesTool>().As<ITool>().Named<ITool>(nameof(FindReferencesTool));
        // The relevance checker is not an ITool and has no name. It is reachable only through
        // IFindReferencesRelevanceChecker, with a new instance per resolve.
        builder.RegisterType<FindReferencesRelevanceChecker>().As<IFindReferencesRelevanceChecker>();
        builder.RegisterType<GetTranscriptionTool>().As<ITool>().Named<ITool>(nameof(GetTranscriptionTool));
        builder.RegisterType<ContentStagingTestTool>().As<ITool>().Named<ITool>(nameof(ContentStagingTestTool));
        builder.RegisterType<GenerateImageTool>().As<ITool>().Named<ITool>(nameof(GenerateImageTool));
        builder.RegisterType<EditImageTool>().As<ITool>().Named<ITool>(nameof(EditImageTool));
        builder.RegisterType<InsertGeneratedImageTool>().As<ITool>().Named<ITool>(nameof(InsertGeneratedImageTool));
        builder.RegisterType<GetProjectLanguagesTool>().As<ITool>().Named<ITool>(nameof(GetProjectLanguagesTool));
        builder.RegisterType<OpenTranslateCourseDialogTool>().As<ITool>().Named<ITool>(nameof(OpenTranslateCourseDialogTool));
        builder.RegisterType<CreateOrUpdateEntranceAnimationTool>().As<ITool>().Named<ITool>(nameof(CreateOrUpdateEntranceAnimationTool));
        builder.RegisterType<CreateOrUpdateExitAnimationTool>().As<ITool>().Named<ITool>(nameof(CreateOrUpdateExitAnimationTool));
        builder.RegisterType<CreateOrUpdateEmphasisAnimationTool>().As<ITool>().Named<ITool>(nameof(CreateOrUpdateEmphasisAnimationTool));
        builder.RegisterType<RemoveEmphasisAnimationTool>().As<ITool>().Named<ITool>(nameof(RemoveEmphasisAnimationTool));
        builder.RegisterType<CreateOrUpdateMotionPathTool>().As<ITool>().Named<ITool>(nameof(CreateOrUpdateMotionPathTool));
        builder.RegisterType<ChooseContentTool>().As<ITool>().Named<ITool>(nameof(ChooseContentTool));
        builder.RegisterType<AdditionalDirectionsTool>().As<ITool>().Named<ITool>(nameof(AdditionalDirectionsTool));
        builder.RegisterType<ChooseContentTypeTool>().As<ITool>().Named<ITool>(nameof(ChooseContentTypeTool));
        builder.RegisterType<GenerateSummaryTool>().As<ITool>().Named<ITool>(nameof(GenerateSummaryTool));
        builder.RegisterType<GenerateNewQuestionTool>().As<ITool>().Named<ITool>(nameof(GenerateNewQuestionTool));
        builder.RegisterType<GenerateQuestionIterationTool>().As<ITool>().Named<ITool>(nameof(GenerateQuestionIterationTool));
        builder.RegisterType<GenerateQuestionTool>().As<ITool>().Named<ITool>(nameof(GenerateQuestionTool));
        builder.RegisterType<ModifyQuestionTool>().As<ITool>().Named<ITool>(nameof(ModifyQuestionTool));
        builder.RegisterType<GenerateModifiedQuestionTool>().As<ITool>().Named<ITool>(nameof(GenerateModifiedQuestionTool));
        // The static view models are registered AsSelf with no lifetime, so each resolve builds a
        // fresh one.
        builder.RegisterType<ExamplePromptsStaticViewModel>().AsSelf();
        builder.RegisterType<ExperimentalFeaturesStaticViewModel>().AsSelf();

        // Keyed IToolViewModel registrations by tool result type
        builder.RegisterType<UpdateThemeColorsToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.Themes.UpdateThemeColorsToolResult));
        // Keyed replaces the default service, so these view models cannot be resolved as plain
        // IToolViewModel or by their class. A lookup must pass the result Type, for example
        // typeof(JavaScriptTriggerToolResult), through ResolveKeyed or an IIndex<Type,
        // IToolViewModel>. Keys compare by Type equality, so a subclass of a result type does not
        // match its base type's key.
        builder.RegisterType<JavaScriptTriggerToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.Triggers.Results.JavaScriptTriggerToolResult));
        builder.RegisterType<GenerateImageToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.Images.Results.GenerateImageToolResult));
        builder.RegisterType<EditImageToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.Images.Results.EditImageToolResult));
        // This key is the interface type IToolGroupedResult. A lookup finds this view model only
        // when the caller passes that interface Type itself, not the runtime type of a class
        // implementing it.
        builder.RegisterType<GroupedResultToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.IToolGroupedResult));
        builder.RegisterType<TextCardToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.Writer.Results.WriterTextProposalToolResult));
        builder.RegisterType<AdditionalDirectionsToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.ContentGenerators.Results.AdditionalDirectionsToolResult));
        builder.RegisterType<ChooseContentToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.ContentGenerators.Results.ChooseContentToolResult));
        builder.RegisterType<GenerateQuizChooseContentTypeToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateQuizChooseContentTypeToolResult));
        builder.RegisterType<GenerateSummaryChooseContentTypeToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateSummaryChooseContentTypeToolResult));
        builder.RegisterType<GenerateSummaryToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateSummaryToolResult));
        builder.RegisterType<GenerateQuestionToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateQuestionToolResult));
        // Though it sits among the keyed cards, this is a plain AsSelf singleton. Every consumer,
        // including any card that injects it, shares one iteration history.
        builder.RegisterType<QuestionIterationHistoryService>().AsSelf().SingleInstance();
        builder.RegisterType<GenerateQuestionIterationToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateQuestionIterationToolResult));
        builder.RegisterType<GenerateNewQuestionToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.ContentGenerators.Results.GenerateNewQuestionToolResult));
        builder.RegisterType<ModifyQuestionToolViewModel>().Keyed<IToolViewModel>(typeof(ElbeLia.AI.Chat.Tools.ContentGenerators.Results.ModifyQuestionToolResult));
        // These three tools follow the same ITool-plus-name pattern as the list above. They join
        // the same collection and name lookup even though they are registered after the cards.
        builder.RegisterType<CreateQuizTool>().As<ITool>().Named<ITool>(nameof(CreateQuizTool));
        builder.RegisterType<DocumentationSearchTool>().As<ITool>().Named<ITool>(nameof(DocumentationSearchTool));
        builder.RegisterType<EditQuizTool>().As<ITool>().Named<ITool>(nameof(EditQuizTool));
        // The quiz workflow parts have no lifetime, so every resolve builds a new workflow with
        // new generators, validators and analyzers, and state inside one workflow object is not
        // shared with another. QuizContextService and the two workflows are injected by class,
        // while the rest are reachable only through their interfaces.
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.QuizContextService>().AsSelf();
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.QuizQuestionGenerator>().As<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.IQuizQuestionGenerator>();
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.CreateQuizWorkflow>().AsSelf();
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.EditQuestionsWorkflow>().AsSelf();
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.QuestionValidationWorkflow>().As<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.IQuestionValidationWorkflow>();
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.QuestionAnalyzer>().As<ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.IQuestionAnalyzer>();
        // The image-edit service and request saving are singletons, while the live-edit workflow
        // and prompt writer on the next lines are built per resolve. A singleton keeps the
        // dependencies it received at its first resolve for the container's whole lifetime.
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services.ImageEditService>().As<ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services.IImageEditService>().SingleInstance();
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services.ImageEditRequestSaving>().As<ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services.IImageEditRequestSaving>().SingleInstance();
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.ImageLiveEditWorkflow>().As<ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.IImageLiveEditWorkflow>();
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services.ImageLiveEditPromptWriter>().As<ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services.IImageLiveEditPromptWriter>();
        // The Qwen prompt enhancer and workflow are reachable only through their interfaces, with
        // a new instance on each resolve.
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.QwenImageEdit.QwenPromptEnhancer>().As<ElbeLia.AI.Chat.Workflows.QwenImageEdit.IQwenPromptEnhancer>();
        builder.RegisterType<ElbeLia.AI.Chat.Workflows.QwenImageEdit.QwenImageEditWorkflow>().As<ElbeLia.AI.Chat.Workflows.QwenImageEdit.IQwenImageEditWorkflow>();

        // Each consumer of IChatClient gets its own client. TokenUsageRecorder on the next line is
        // one shared instance, so anything it accumulates spans every component that injects it.
        builder.RegisterType<ChatClient>().As<IChatClient>();
        builder.RegisterType<TokenUsageRecorder>().AsSelf().SingleInstance();
        // ToolHelper and QuestionService are created per resolve, while JqEngine below is one
        // shared engine injected by its class.
        builder.RegisterType<ToolHelper>().AsSelf();
        builder.RegisterType<QuestionService>().As<IQuestionService>();
        builder.RegisterType<JqEngine>().AsSelf().SingleInstance();
        // The avatar feedback reporter is exposed through all its interfaces, with a new instance
        // per resolve, the same pattern as the audio analytics reporter near the top.
        builder.RegisterType<AiAvatarFeedbackReporter>().AsImplementedInterfaces();
    }
}
