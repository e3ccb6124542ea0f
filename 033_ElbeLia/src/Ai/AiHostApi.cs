/*
 * Serves as the bridge between the AI side panel's JavaScript app and the editor. The page calls
 * the public methods to read project, scene, slide and question data as JSON, to import AI
 * results, to open slides and to run AI media commands. In the other direction, once the page
 * reports ready, view, scene-selection, slide-selection and shape-selection changes are turned
 * into StorylineStateChanged script calls. Those calls are sent only when the storyline state
 * actually differs from the last one sent. UI work is marshalled onto the main form's thread.
 */
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Diagnostics;
using static Zaldaren.Instances;
using ElbeLia.Ai.ContentGeneration;
using ElbeLia.Ai.Export;
using ElbeLia.Ai.Export.Json;
using ElbeLia.Ai.Import;
using ElbeLia.Ai.Metadata;
using ElbeLia.Ai.SidePanel;
using ElbeLia.Commands.Ai;
using ElbeLia.Engagement;
using ElbeLia.Internal;
using ElbeLia.Properties;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using CefSharp;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using static Zaldaren.Configuration.Subscriptions.SubscriptionFeatures;
using static Zaldaren.Design.Commands.Command;
using static Zaldaren.Design.Properties.Resources;
using static Zaldaren.Diagnostics.Loggers;
using Resources = ElbeLia.Properties.Resources;
using SceneMetadata = ElbeLia.Ai.Metadata.SceneMetadata;
using ApplicationDispatcher = Zaldaren.ApplicationDispatcher;
using CommonUtils = Zaldaren.CommonUtils;
using System;
using System.Threading.Tasks;

namespace ElbeLia.Ai;

internal sealed class AiHostApi : BrowserControlHostApiBase
{
    private const string SlComponentsDestination = "ai";
    /// <summary>
    /// Passed to ExecuteScriptAsync together with the serialized state as its argument.
    /// </summary>
    private const string StorylineStateChangedMethodName = "StorylineStateChanged";
    /// <summary>
    /// Includes its own call parentheses because it is passed to ExecuteScriptAsync with no
    /// argument.
    /// </summary>
    private const string DialogClosedMethodName = "DialogClosed()";

    private readonly string localTestFilePath;
    private readonly ISelectedScenesProvider selectedScenesProvider;
    private readonly ISelectedSlidesProvider selectedSlidesProvider;
    private readonly StorylineStateProvider storylineStateProvider;
    private readonly AiCollapsibleControl collapsibleControl;
    private readonly AiPanelViewModel viewModel;
    private readonly JoinableTaskFactory jtf;

    private IDisposable? onViewOrSelectionViewChangedSubscription;
    /// <summary>
    /// The last storyline state pushed to the page, used to suppress duplicate pushes.
    /// </summary>
    private StorylineStateData? lastStateData;

    protected override string StorylineComponentsDestination => SlComponentsDestination;

    protected override ILogger Logger => AiPanel;

    internal AiHostApi(
        IWebBrowser webBrowser,
        AiPanelViewModel viewModel,
        IProjectProvider projectProvider,
        ISelectedScenesProvider selectedScenesProvider,
        ISelectedSlidesProvider selectedSlidesProvider,
        StorylineStateProvider storylineStateProvider,
        AiCollapsibleControl collapsibleControl,
        Func<string, string, string, string, string[], string> showMessageBoxBox)
        : base(webBrowser, viewModel, projectProvider, showMessageBoxBox)
    {
        this.viewModel = viewModel;
        this.selectedScenesProvider = selectedScenesProvider;
        this.selectedSlidesProvider = selectedSlidesProvider;
        this.storylineStateProvider = storylineStateProvider;
        this.collapsibleControl = collapsibleControl;
        this.localTestFilePath = ChromiumHelper.GetFilePath("ai-test.html");
        // Used by SetResult to block on the asynchronous import so a string can be returned
        // synchronously to the page.
        this.jtf = ContainerFactoryBase.Container!.Resolve<JoinableTaskFactory>();

        // These are static events, so they keep this instance alive until Dispose unsubscribes
        // them.
        ProjectFile.ShapeSelected += OnShapeSelected;
        ProjectFile.CurrentProjectChanged += OnProjectChanged;
    }

    public override void Dispose()
    {
        base.Dispose();
        onViewOrSelectionViewChangedSubscription?.Dispose();
        onViewOrSelectionViewChangedSubscription = null;
        ProjectFile.CurrentProjectChanged -= OnProjectChanged;
        ProjectFile.ShapeSelected -= OnShapeSelected;
    }

    public override void JsAppIsReady()
    {
        base.JsAppIsReady();
        // Cleared so that the new page is not compared against a state pushed to a previous page.
        lastStateData = null;

        // This subscription is needed to detect state changes when the view changes
        // ProjectFile.ActiveSlideChanged AND ProjectFile.ViewChanged may fire before the IDE has updated its internal state, which caused the latency in the original implementation
        onViewOrSelectionViewChangedSubscription = ApplicationDispatcher.Messages.Observe<MainFormBase.Messages.ViewChanged>()
            .Select(_ => Unit.Default)
            .Merge(selectedScenesProvider.WhenSelectionChanged)
            .Merge(selectedSlidesProvider.WhenSelectionChanged)
            .Subscribe(_ => OnViewOrSelectionChanged());

        // Pushes the initial state straight away instead of waiting for the first change.
        OnViewOrSelectionChanged();
    }

    public override void JsAppDisconnected()
    {
        base.JsAppDisconnected();
        // Stops state pushes once the page is gone; JsAppIsReady subscribes again on the next
        // load.
        DisposeSubscriptions();
    }

    public string GetProjectMetadata()
    {
        Logger.LogEnter(LoggingTypeName, nameof(GetProjectMetadata));

        try
        {
            ProjectMetadata projectMetadata = new(ProjectProvider.Project);
            return ElbeLia.AI.Utils.JsonHelper.SerializeToJson(projectMetadata);
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(GetProjectMetadata));
        }
    }

    public string GetCurrentSceneMetadata()
    {
        // Returns before logging, so a call with no current scene leaves no enter/exit log
        // entries.
        if (ProjectProvider.CurrentScene is null)
        {
            return string.Empty;
        }

        Logger.LogEnter(LoggingTypeName, nameof(GetCurrentSceneMetadata));

        try
        {
            SceneMetadata sceneMetadata = new(ProjectProvider.CurrentScene);
            return ElbeLia.AI.Utils.JsonHelper.SerializeToJson(sceneMetadata);
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(GetCurrentSceneMetadata));
        }
    }

    public string GetSlideInputs(string slideIdsJson)
    {
        Logger.LogEnter(LoggingTypeName, nameof(GetSlideInputs));
        try
        {
            // Expects a JSON array of GUID strings. A malformed payload throws out of the method,
            // and the finally block still logs the exit.
            Guid[] slideIds = ElbeLia.AI.Utils.JsonHelper.DeserializeFromJson<Guid[]>(slideIdsJson);
            // Each of these input getters takes a fresh storyline state snapshot rather than
            // reusing lastStateData.
            return AiProjectExporter.GetSlideInputs(slideIds, storylineStateProvider.GetStorylineState());
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(GetSlideInputs));
        }
    }

    public string GetProjectInputs()
    {
        Logger.LogEnter(LoggingTypeName, nameof(GetProjectInputs));
        try
        {
            return AiProjectExporter.GetProjectInputs(storylineStateProvider.GetStorylineState());
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(GetProjectInputs));
        }
    }

    public string GetSceneInputs()
    {
        Logger.LogEnter(LoggingTypeName, nameof(GetSceneInputs));
        try
        {
            return AiProjectExporter.GetSceneInputs(storylineStateProvider.GetStorylineState());
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(GetSceneInputs));
        }
    }

    public string GetSelectedSlidesInputs()
    {
        Logger.LogEnter(LoggingTypeName, nameof(GetSelectedSlidesInputs));
        try
        {
            return AiProjectExporter.GetSelectedSlidesInputs(selectedSlidesProvider, storylineStateProvider.GetStorylineState());
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(GetSelectedSlidesInputs));
        }
    }

    public string GetSelectedScenesInputs()
    {
        Logger.LogEnter(LoggingTypeName, nameof(GetSelectedScenesInputs));
        try
        {
            return AiProjectExporter.GetSelectedScenesInputs(selectedScenesProvider, storylineStateProvider.GetStorylineState());
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(GetSelectedScenesInputs));
        }
    }

    public string GetSelectedQuestionData()
    {
        Logger.LogEnter(LoggingTypeName, nameof(GetSelectedQuestionData));
        try
        {
            // The interaction is null when there is no current slide or when it is not an
            // exSlideBase; null is passed on to the exporter as is.
            var interaction = (ProjectProvider.CurrentSlide as exSlideBase)?.GetInteraction();
            return AiQuestionExporter.GetQuestionData(interaction, storylineStateProvider.GetStorylineState());
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(GetSelectedQuestionData));
        }
    }

    public string SetResult(string resultType, string resultJson, string contextJson)
        => jtf.Run(async () => await SetResultAsync(resultType, resultJson, contextJson).ConfigureAwait(false));

    public void ShowDialogMode(string resultType)
    {
        ((Control)MainFormBase.Current).BeginInvoke(new Action(async () =>
        {
            // Set before awaiting and reset in finally, so dialog mode and its analytics session
            // end even if showing the dialog throws.
            viewModel.IsDialogMode = true;
            try
            {
                LegacyChatAiAnalyticsHelper.NotifyDialogModeChanged(dialogMode: true);
                string dialogModeText = GetDialogModeTitleFromResultType(resultType);
                // ConfigureAwait(true) resumes on the UI context, so the finally block changes the
                // view model on the UI thread.
                await collapsibleControl.ShowDialogModeAsync(dialogModeText, this, MainFormBase.Current).ConfigureAwait(true);
            }
            finally
            {
                viewModel.IsDialogMode = false;
                LegacyChatAiAnalyticsHelper.NotifyDialogModeChanged(dialogMode: false);
            }
        }));
    }

    public void CloseDialogMode() => ((Control)MainFormBase.Current).BeginInvoke(new Action(() => collapsibleControl.CloseDialogMode()));

    /// <summary>
    /// The selection flag is read now, before marshalling. With a picture selected,
    /// ChangePictureFromAiCommand runs; otherwise InsertAiImageCommand runs.
    /// </summary>
    public void RequestImageInsert() =>
        RequestAiCommand<InsertAiImageCommand, ChangePictureFromAiCommand>(
            storylineStateProvider.IsPictureSelected,
            LegacyChatAiAnalyticsHelper.NotifyImageRequested);

    public void RequestTtsInsert() =>
        RequestAiCommand<InsertAiTtsCommand, EditAiTextToSpeechCommand>(
            storylineStateProvider.IsTtsSelected,
            LegacyChatAiAnalyticsHelper.NotifyTtsRequested);

    public void RequestSfxInsert() =>
        RequestAiCommand<InsertAiSfxCommand, EditAiSoundEffectsCommand>(
            storylineStateProvider.IsSfxSelected,
            LegacyChatAiAnalyticsHelper.NotifySfxRequested);

    public void OpenSlide(string slideGuid)
    {
        Logger.LogEnter(LoggingTypeName, nameof(OpenSlide));
        try
        {
            // Throws FormatException on a string that is not a GUID; a valid GUID with no matching
            // slide does nothing.
            Guid guid = new(slideGuid);
            ISlide? targetSlide = ProjectProvider.Project.GetSlide(guid);
            if (targetSlide is not null)
            {
                var mainForm = (MainForm)MainFormBase.Current;
                // Invoke runs ShowSlidePage synchronously on the UI thread before the method
                // returns.
                mainForm.Invoke(new Action<ISlidePage>(mainForm.ShowSlidePage), targetSlide as ISlidePage);
            }
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(OpenSlide));
        }
    }

    public void NotifyDialogClosed() => ExecuteScriptAsync(DialogClosedMethodName);

    public void NotifyAnalytics(string eventKey, string metaData) => LegacyChatAiAnalyticsHelper.NotifyAnalytics(eventKey, metaData);

    public void NotifyCancelled(string resultType, string contextJson) => LegacyChatAiAnalyticsHelper.NotifyCancelled(resultType, contextJson);

    public bool IsAiAvailable()
    {
        return EngagementWindow.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant, string.Empty);
    }

    public void OpenUrl(string url)
    {
        CommonUtils.OpenLink(url);
    }

    protected override void IncrementBrowserPageLoadCount()
    {
        AnalyticsSession.IncrementAiBrowserPageLoadCount();
    }

    protected override string GetDebugUrl()
    {
        if (!Features.AiSidePanelDebugUrl.IsAvailable())
        {
            return string.Empty;
        }

        // Example: with no "aiUrl" value or a blank one, the local ai-test.html path is returned.
        // A non-blank value is returned as is.
        string? debugUrl = RegistryHelper.ReadFromCommonSettingsRegistryPath("aiUrl", null)?.ToString();
        return !string.IsNullOrWhiteSpace(debugUrl) ? debugUrl : localTestFilePath;
    }

    /// <summary>
    /// Converts the page's result and context JSON into editor content via AiDataImporter and
    /// returns the importer's result re-serialized as JSON.
    /// </summary>
    private async Task<string> SetResultAsync(string resultType, string resultJson, string contextJson)
    {
        Logger.LogEnter(LoggingTypeName, nameof(SetResultAsync));

        try
        {
            return ElbeLia.AI.Utils.JsonHelper.SerializeToJson(await AiDataImporter.ImportAiResultAsync(resultType, resultJson, contextJson).ConfigureAwait(false));
        }
        finally
        {
            Logger.LogExit(LoggingTypeName, nameof(SetResultAsync));
        }
    }

    protected override void DisposeSubscriptions()
    {
        onViewOrSelectionViewChangedSubscription?.Dispose();
        onViewOrSelectionViewChangedSubscription = null;
    }

    private void OnViewOrSelectionChanged()
    {
        // Several triggers can fire for one user action, for example a view change plus a
        // selection change. The comparison sends the state only once.
        StorylineStateData currentStorylineState = storylineStateProvider.GetStorylineState();
        if (!currentStorylineState.Matches(lastStateData))
        {
            StorylineStateChanged(currentStorylineState);
        }

        // Recorded even when nothing was sent, so the next comparison is always against the latest
        // state.
        lastStateData = currentStorylineState;
    }

    private string GetDialogModeTitleFromResultType(string resultType)
    {
        // Unknown result types get an empty title. Example: "TextSummary" and "Summary" both map
        // to the summary title.
        return resultType switch
        {
            "KnowledgeCheck" => Resources.AiDialogModeKnowledgeCheckTitle,
            "Summary" or "TextSummary" => Resources.AiDialogModeSummaryTitle,
            "Quiz" or "QuestionBankQuiz" => Resources.AiDialogModeQuizTitle,
            "ModifyQuestion" => Resources.AiDialogModeModifyQuestionTitle,
            "AddQuestion" => Resources.AiDialogModeAddQuestionTitle,
            _ => string.Empty
        };
    }

    private void StorylineStateChanged(StorylineStateData stateData)
    {
        Logger.LogEnter(LoggingTypeName, StorylineStateChangedMethodName);
        ExecuteScriptAsync(StorylineStateChangedMethodName, ElbeLia.AI.Utils.JsonHelper.SerializeToJson(stateData));
        Logger.LogExit(LoggingTypeName, StorylineStateChangedMethodName);
    }

    private void OnProjectChanged(object? sender, EventArgs e)
    {
        // Switching projects reloads the whole page instead of only pushing a new state.
        LoadJsApp();
    }

    private void OnShapeSelected(object? sender, EventArgs e)
    {
        // Shape selection goes through the same duplicate check as view and selection changes.
        OnViewOrSelectionChanged();
    }

    private void RequestAiCommand<TInsert, TEdit>(bool isShapeSelected, Action analytics)
        where TInsert : AsyncBaseCommand where TEdit : AsyncBaseCommand
    {
        // Analytics are tracked before either branch, so the request is counted whichever command
        // runs.
        analytics();
        if (isShapeSelected)
        {
            ((Control)MainFormBase.Current).BeginInvoke(new Action(() =>
            {
                var editCommand = GetCommand<TEdit>();
                editCommand.Execute();
            }));
        }
        else
        {
            ((Control)MainFormBase.Current).BeginInvoke(new Action(() =>
            {
                var insertCommand = GetCommand<TInsert>();
                insertCommand.Execute();
            }));
        }
    }
}
