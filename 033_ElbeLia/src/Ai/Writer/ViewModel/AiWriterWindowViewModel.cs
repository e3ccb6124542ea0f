/*
 * View model for an AI writing window attached to a text pane. Construction trims whitespace from
 * the pane's selection and converts the selection to HTML as entry 0 of a list of content
 * versions. Each submission appends an empty entry, and the response streams into it through
 * Report. The window shows each chunk only once its HTML tags are closed, then replaces the entry
 * with the final response. Replace and Insert Below convert the viewed HTML back into editor
 * content, edit the pane in one transaction and request closing with a session key.
 * HandleDialogLoadedAsync posts the opening session, and NotifyClosing posts that key when the
 * window goes away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Design;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using ElbeLia.AI.Analytics;
using ElbeLia.Ai.AiAnalytics;
using ElbeLia.Ai.Writer.TextConversion;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Text.TextConversion.DocumentStateToHtml;
using Zaldaren.Text.TextConversion.HtmlToDocumentState;
using Zaldaren.Text.Xml;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using Autofac;
using HtmlAgilityPack;
using Microsoft.Extensions.Logging;
using StreamJsonRpc;
using Zaldaren;

namespace ElbeLia.Ai.Writer.ViewModel;

internal sealed class AiWriterWindowViewModel : NotifyPropertyChangedSource, IProgress<string>
{
    /// <summary>
    /// Placeholder HTML that each new generated entry starts with; ShowLoadingAnimation treats
    /// content equal to it as still empty.
    /// </summary>
    private const string EmptyContent = "<div></div>";

    /// <summary>
    /// Property values for the analytics events; the insert actions distinguish inserting into an
    /// empty source, replacing, and inserting below.
    /// </summary>
    private const string AnalyticsTaskType = "text:edit";

    private const string AnalyticsResourceType = "text";

    private const string AnalyticsResponseType = "generation";

    private const string AnalyticsInsertType = "manual";

    private const string AnalyticsInertActionInsert = "insert";

    private const string AnalyticsInsertActionReplace = "replace";

    private const string AnalyticsInsertActionBelow = "insert_below";

    private const bool AnalyticsPromptTriggersContentGeneration = true;

    private const bool AnalyticsHasSourceContent = false;

    /// <summary>
    /// Resolved once from the container when the type is first used, and shared by every window.
    /// </summary>
    private static readonly IStandardAnalytics StandardAnalytics = ContainerFactoryBase.Container.Resolve<IStandardAnalytics>();

    private string promptText;

    /// <summary>
    /// Index into contentList of the entry being viewed; 0 is the source selection.
    /// </summary>
    private int currentContentIndex;

    private bool isGenerating;

    private bool showError;

    private bool menuVisible;

    private int menuHeight;

    private string previousToolTip;

    private string nextToolTip;

    /// <summary>
    /// Key posted to the session endpoint on close: Discard once a submission starts, Replace or
    /// Append after content is applied.
    /// </summary>
    private AiConnectWriterSessionKeys sessionKey;

    /// <summary>
    /// Exists only while a request is running; it is null between requests, so StopGenerating then
    /// has nothing to cancel.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;

    private readonly IAiConnect aiConnectApi;

    private readonly AiAnalyticsHelper aiAnalyticsHelper;

    /// <summary>
    /// Collects the streamed chunks of the request in flight; cleared at each submission.
    /// </summary>
    private readonly StringBuilder currentContentBuilder;

    private readonly TextPane textPane;

    /// <summary>
    /// New GUID per window, sent as the conversation id with every request and session post.
    /// </summary>
    private readonly string sessionId;

    private readonly ISlide slide;

    private readonly InteractionSetData interactionSetData;

    /// <summary>
    /// Number of submissions started, reused as the prompt, response and attempt numbers in
    /// analytics.
    /// </summary>
    private int promptCount;

    /// <summary>
    /// When set, it is put in the prompt box at construction and submitted as a Custom prompt once
    /// the dialog has loaded.
    /// </summary>
    private readonly string initialPrompt;

    /// <summary>
    /// Entry 0 starts as the selection's HTML; each submission appends one entry, and Discard
    /// removes the viewed one.
    /// </summary>
    private readonly IList<GeneratedContentItem> contentList = new List<GeneratedContentItem>();

    private AiWriterImages images;

    /// <summary>
    /// The window's icons, loaded when the view first asks for them.
    /// </summary>
    public AiWriterImages Images => images ??= new AiWriterImages();

    /// <summary>
    /// Also notifies SubmitEnabled, which depends on whether the prompt has text.
    /// </summary>
    public string PromptText
    {
        get
        {
            return promptText;
        }
        set
        {
            if (promptText != value)
            {
                promptText = value;
                NotifyPropertyChanged("PromptText");
                NotifyPropertyChanged("SubmitEnabled");
            }
        }
    }

    /// <summary>
    /// Uses the empty-source watermark only while the original entry is shown and the selection had
    /// no text.
    /// </summary>
    public string PromptPlaceholderText
    {
        get
        {
            if (IsOriginalContent && InitialContentEmpty)
            {
                return Resources.AiWriterEmptyWatermark;
            }
            return Resources.AiWriterWatermark;
        }
    }

    public string HelperText => string.Format(Resources.AiContentEmptyHelperTextFormat, "AI Assistant");

    /// <summary>
    /// An empty tooltip string reaches the view as null.
    /// </summary>
    public string PreviousToolTip
    {
        get
        {
            if (!string.IsNullOrEmpty(previousToolTip))
            {
                return previousToolTip;
            }
            return null;
        }
        set
        {
            if (!(previousToolTip == value))
            {
                previousToolTip = value;
                NotifyPropertyChanged("PreviousToolTip");
            }
        }
    }

    public string NextToolTip
    {
        get
        {
            if (!string.IsNullOrEmpty(nextToolTip))
            {
                return nextToolTip;
            }
            return null;
        }
        set
        {
            if (!(nextToolTip == value))
            {
                nextToolTip = value;
                NotifyPropertyChanged("NextToolTip");
            }
        }
    }

    /// <summary>
    /// Entries are rebuilt rather than edited: the setter keeps the entry's prompt key, tone,
    /// prompt text and retry attempt and swaps only the content; ShowLoadingAnimation is notified
    /// because it reads the content.
    /// </summary>
    public string CurrentContent
    {
        get
        {
            return contentList[currentContentIndex].Content;
        }
        set
        {
            if (!(CurrentContent == value))
            {
                contentList[currentContentIndex] = new GeneratedContentItem(value, contentList[currentContentIndex].PromptKey, contentList[currentContentIndex].ToneKey, contentList[currentContentIndex].PromptText, contentList[currentContentIndex].RetryAttempt);
                NotifyPropertyChanged("CurrentContent");
                NotifyPropertyChanged("ShowLoadingAnimation");
            }
        }
    }

    public bool ShowError
    {
        get
        {
            return showError;
        }
        set
        {
            if (showError != value)
            {
                showError = value;
                NotifyPropertyChanged("ShowError");
            }
        }
    }

    /// <summary>
    /// One-based for display; viewing index 2 of 3 entries gives "3" and "3".
    /// </summary>
    public string ContentPageLabel => string.Format(Resources.AiWriterPageXofYFormatString, CurrentContentIndex + 1, contentList.Count);

    /// <summary>
    /// The setter does not check bounds, so callers keep the value inside contentList; a change
    /// re-raises every dependent property, refreshes the neighbour tooltips and asks the view to
    /// focus the prompt.
    /// </summary>
    private int CurrentContentIndex
    {
        get
        {
            return currentContentIndex;
        }
        set
        {
            if (currentContentIndex != value)
            {
                currentContentIndex = value;
                NotifyPropertyChanged("CurrentContentIndex");
                NotifyPropertyChanged("CurrentContent");
                NotifyPropertyChanged("IsOriginalContent");
                NotifyPropertyChanged("ShowContentPageButtons");
                NotifyPropertyChanged("PreviousEnabled");
                NotifyPropertyChanged("NextEnabled");
                NotifyPropertyChanged("ContentPageLabel");
                NotifyPropertyChanged("ShowLoadingAnimation");
                NotifyPropertyChanged("PromptPlaceholderText");
                UpdateNavigationToolTips();
                this.PromptFocusRequested?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Paging buttons, submit state and the loading animation all depend on this flag, so each is
    /// notified.
    /// </summary>
    public bool IsGenerating
    {
        get
        {
            return isGenerating;
        }
        set
        {
            if (isGenerating != value)
            {
                isGenerating = value;
                NotifyPropertyChanged("IsGenerating");
                NotifyPropertyChanged("ShowContentPageButtons");
                NotifyPropertyChanged("SubmitEnabled");
                NotifyPropertyChanged("ShowLoadingAnimation");
            }
        }
    }

    public bool MenuVisible
    {
        get
        {
            return menuVisible;
        }
        set
        {
            if (menuVisible != value)
            {
                menuVisible = value;
                NotifyPropertyChanged("MenuVisible");
            }
        }
    }

    public int MenuHeight
    {
        get
        {
            return menuHeight;
        }
        set
        {
            if (menuHeight != value)
            {
                menuHeight = value;
                NotifyPropertyChanged("MenuHeight");
            }
        }
    }

    public bool IsOriginalContent => CurrentContentIndex == 0;

    /// <summary>
    /// Set by GetSourceText when the selection copied into the scratch editor has only whitespace
    /// or no text.
    /// </summary>
    public bool InitialContentEmpty { get; private set; }

    /// <summary>
    /// Set from the view; Copy uses it instead of the whole viewed entry when it is not empty.
    /// </summary>
    public string SelectedHtml { get; set; }

    /// <summary>
    /// Paging is hidden while generating even if there are earlier entries.
    /// </summary>
    public bool ShowContentPageButtons
    {
        get
        {
            if (contentList.Count > 1)
            {
                return !isGenerating;
            }
            return false;
        }
    }

    /// <summary>
    /// True while generating and the viewed content is empty or still the placeholder, compared
    /// ignoring case, so "&lt;DIV&gt;&lt;/DIV&gt;" also counts; the first published chunk turns it
    /// off.
    /// </summary>
    public bool ShowLoadingAnimation
    {
        get
        {
            if (isGenerating)
            {
                if (CurrentContent.Length >= 1)
                {
                    return CurrentContent.Equals("<div></div>", StringComparison.InvariantCultureIgnoreCase);
                }
                return true;
            }
            return false;
        }
    }

    public bool PreviousEnabled => CurrentContentIndex > 0;

    /// <summary>
    /// With 3 entries, index 1 gives true and index 2 gives false.
    /// </summary>
    public bool NextEnabled => CurrentContentIndex < contentList.Count - 1;

    public bool SubmitEnabled => !string.IsNullOrWhiteSpace(PromptText) && !IsGenerating;

    public ICommand SubmitCommand { get; }

    public ICommand ChangeToneCommand { get; }

    public ICommand ChangeToneCustomCommand { get; }

    public ICommand ChangeAudienceCommand { get; }

    public ICommand ReplaceCommand { get; }

    public ICommand InsertBelowCommand { get; }

    public ICommand StopGeneratingCommand { get; }

    public ICommand PreviousContentCommand { get; }

    public ICommand NextContentCommand { get; }

    public ICommand RequestCloseCommand { get; }

    public ICommand DiscardCommand { get; }

    public ICommand WriteTopicCommand { get; }

    public ICommand WriteBulletedListCommand { get; }

    public ICommand WriteNumberedListCommand { get; }

    public ICommand CopyCommand { get; }

    /// <summary>
    /// Carries the session key that RequestClose stored just before raising it.
    /// </summary>
    public event EventHandler<AiConnectWriterSessionKeys> CloseRequested;

    public event EventHandler PromptFocusRequested;

    /// <summary>
    /// Raised from the finally block, so it fires after success, failure and cancellation alike.
    /// </summary>
    public event EventHandler GenerationComplete;

    /// <summary>
    /// The order matters: the selection is trimmed before it is converted, and entry 0 exists
    /// before anything reads CurrentContent; the slide is captured once here for all later
    /// analytics.
    /// </summary>
    public AiWriterWindowViewModel(TextPane textPane, string initialPrompt = null)
    {
        this.textPane = textPane;
        this.initialPrompt = initialPrompt;
        aiConnectApi = ContainerFactoryBase.Container.Resolve<IAiConnect>();
        aiAnalyticsHelper = ContainerFactoryBase.Container.Resolve<AiAnalyticsHelper>();
        sessionId = Guid.NewGuid().ToString();
        AdjustSelection();
        // The source entry has no prompt or tone key, an empty prompt and retry attempt 0.
        contentList.Add(new GeneratedContentItem(GetSourceText(), null, null, string.Empty, 0));
        SubmitCommand = new AsyncCommand(SubmitAsync);
        ChangeToneCommand = new AsyncCommand(ChangeToneAsync);
        ReplaceCommand = new Command(Replace);
        InsertBelowCommand = new Command(InsertBelow);
        PreviousContentCommand = new Command(PreviousContent);
        NextContentCommand = new Command(NextContent);
        StopGeneratingCommand = new Command(StopGenerating);
        RequestCloseCommand = new Command(() => RequestClose(AiConnectWriterSessionKeys.Discard));
        ChangeAudienceCommand = new Command(ChangeAudience);
        ChangeToneCustomCommand = new Command(ChangeToneCustom);
        WriteTopicCommand = new Command(WriteTopic);
        WriteBulletedListCommand = new Command(WriteBulletedList);
        WriteNumberedListCommand = new Command(WriteNumberedList);
        CopyCommand = new Command(Copy);
        DiscardCommand = new Command(Discard);
        currentContentBuilder = new StringBuilder();
        MenuVisible = true;
        // One interaction set id per window, attached to every analytics event by TrackAnalytics.
        interactionSetData = new InteractionSetData
        {
            Id = Guid.NewGuid(),
            WorkflowKey = null,
            TaskType = "text:edit",
            ResourceType = "text",
            HasSourceContent = false
        };
        slide = ProjectProvider.CurrentSlide;
        promptCount = 0;
        if (!string.IsNullOrWhiteSpace(initialPrompt))
        {
            PromptText = initialPrompt;
        }
    }

    /// <summary>
    /// Waits for the NewSession post before tracking the launch; the initial prompt goes through
    /// the command, whose Execute returns void, so its generation is not awaited here.
    /// </summary>
    public async Task HandleDialogLoadedAsync()
    {
        await WriterSessionAsync(AiConnectWriterSessionKeys.NewSession).ConfigureAwait(continueOnCapturedContext: true);
        TrackAnalytics("AI Task Launched", new Dictionary<string, object>());
        if (!string.IsNullOrWhiteSpace(initialPrompt))
        {
            SubmitCommand.Execute(AiConnectPromptKeys.Custom);
        }
    }

    /// <summary>
    /// Called with each streamed chunk, because the window passes itself as the progress sink. A
    /// partial chunk such as "&lt;ul&gt;&lt;li&gt;One" is only buffered, and the next chunk that
    /// closes its tags publishes everything accumulated so far.
    /// </summary>
    public void Report(string value)
    {
        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(Loggers.AiWriter, "Report(): Raw text: {RawText}", (object)(value ?? string.Empty));
        string filteredText = HtmlHelper.PreFilterContentString(value);
        currentContentBuilder.Append(filteredText);
        string generatedContent = currentContentBuilder.ToString();
        if (!HtmlHelper.TagsAreClosed(generatedContent))
        {
            Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(Loggers.AiWriter, "Report(): HTML tags are not closed, skipping update");
            return;
        }
        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(Loggers.AiWriter, "Report(): {GeneratedContent}", (object)generatedContent);
        CurrentContent = generatedContent;
    }

    /// <summary>
    /// The session post runs without being awaited. The closed event is skipped after Append or
    /// Replace because ApplyContent already tracked the insertion.
    /// </summary>
    public void NotifyClosing()
    {
        WriterSessionAsync(sessionKey).Forget("NotifyClosing");
        AiConnectWriterSessionKeys closingKey = sessionKey;
        if (closingKey != AiConnectWriterSessionKeys.Append && closingKey != AiConnectWriterSessionKeys.Replace)
        {
            TrackAnalytics("AI Task Closed", GetBasicPromptAnalyticData());
        }
    }

    /// <summary>
    /// Shrinks the selection to exclude surrounding whitespace. For "  Hello \n" (length 9),
    /// TrimStart leaves 7 characters, so leading is 2, and Trim leaves 5, so trailing is 2; the new
    /// selection starts 2 later with length 5. A whitespace-only selection collapses to length 0.
    /// </summary>
    private void AdjustSelection()
    {
        string selectedText = textPane.Document.Selection.Text;
        int leadingWhitespace = selectedText.Length - selectedText.TrimStart().Length;
        int trailingWhitespace = selectedText.TrimStart().Length - selectedText.Trim().Length;
        if (leadingWhitespace != 0 || trailingWhitespace != 0)
        {
            textPane.Select(textPane.Document.Selection.Start + leadingWhitespace, selectedText.Length - leadingWhitespace - trailingWhitespace);
        }
    }

    /// <summary>
    /// Copies the selection into a scratch editor that shares the pane's style factory, serializes
    /// it and renders HTML with a generator that filters line feeds. This also sets
    /// InitialContentEmpty.
    /// </summary>
    private string GetSourceText()
    {
        ITextRange selection = textPane.Document.Selection;
        string state = selection.State;
        // The selection starts a line when it is at offset 0 or follows a '\n'.
        bool atLineStart = selection.Start == 0 || textPane.Document.Text[selection.Start - 1] == '\n';
        using TextEditor textEditor = new TextEditor();
        textEditor.Control.Document.TextStyleFactory = textPane.Document.TextStyleFactory;
        textEditor.Control.Document.Selection.State = state;
        // A fragment taken from mid-line has the list formatting of its first paragraph removed.
        if (!atLineStart)
        {
            textEditor.Control.Select(0, 0);
            textEditor.Control.Document.Selection.Paragraph.ListType = ListType.None;
        }
        IDocument sourceDocument = Serializer.LoadDocument(textEditor.Control.Document.State);
        InitialContentEmpty = string.IsNullOrWhiteSpace(textEditor.Control.Document.Text);
        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(Loggers.AiWriter, "GetSourceText Doc: {SourceDocument}", (object)(sourceDocument?.ToString() ?? string.Empty));
        HtmlDocument htmlDocument = new LineFeedFilteringHtmlGenerator(new AiWriterDocumentTextHtmlGenerator(textPane.Document.TextStyleFactory)).GenerateHtmlDocument(sourceDocument);
        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(Loggers.AiWriter, "GetSourceText() HTML: {SourceHtml}", (object)(htmlDocument.DocumentNode.OuterHtml ?? string.Empty));
        return htmlDocument.DocumentNode.OuterHtml;
    }

    /// <summary>
    /// The command parameter must be an AiConnectToneKeys or the cast throws; tone changes send no
    /// prompt text.
    /// </summary>
    private async Task ChangeToneAsync(object toneKeys)
    {
        await SubmitCoreAsync(AiConnectPromptKeys.ChangeTone, (AiConnectToneKeys)toneKeys).ConfigureAwait(continueOnCapturedContext: true);
    }

    /// <summary>
    /// The command parameter must be an AiConnectPromptKeys; the prompt comes from the prompt box.
    /// </summary>
    private async Task SubmitAsync(object promptKeysObject)
    {
        await SubmitCoreAsync((AiConnectPromptKeys)promptKeysObject, null, PromptText).ConfigureAwait(continueOnCapturedContext: true);
    }

    /// <summary>
    /// The source sent is the entry being viewed, so a request can build on an earlier result as
    /// well as on the original. writerData is taken before the new entry is added: with 3 entries
    /// while viewing index 0, its last value is 2. A Custom prompt with blank text returns before
    /// anything changes.
    /// </summary>
    private async Task SubmitCoreAsync(AiConnectPromptKeys promptKey, AiConnectToneKeys? toneKey = null, string prompt = "", int retryAttempt = 0)
    {
        if (promptKey == AiConnectPromptKeys.Custom && string.IsNullOrWhiteSpace(prompt))
        {
            return;
        }
        MenuVisible = false;
        // For Continue the builder is seeded with the current text, so streamed chunks
        // extend it instead of replacing it. The final result is likewise prefixed with sourceText
        // below.
        bool isContinuing = promptKey == AiConnectPromptKeys.Continue;
        string sourceText = CurrentContent;
        currentContentBuilder.Clear();
        if (isContinuing)
        {
            currentContentBuilder.Append(sourceText);
        }
        // Must run before the placeholder entry is appended, because it counts the entries after
        // the viewed one.
        AiConnectWriterData writerData = GetWriterData(retryAttempt);
        contentList.Add(new GeneratedContentItem("<div></div>", promptKey, toneKey, prompt, retryAttempt));
        CurrentContentIndex = contentList.Count - 1;
        await Task.Delay(100).ConfigureAwait(continueOnCapturedContext: true);
        ShowError = false;
        IsGenerating = true;
        // Any close during or after generation reports Discard unless Replace or Insert
        // Below later sets another key through RequestClose.
        sessionKey = AiConnectWriterSessionKeys.Discard;
        cancellationTokenSource = new CancellationTokenSource();
        try
        {
            // The request is started here and awaited below, so promptCount is raised while it
            // runs; the first submission is tracked as prompt 1.
            ConfiguredTaskAwaitable<string> request = PostToConnectApiAsync(sourceText, promptKey, toneKey, prompt, writerData).ConfigureAwait(continueOnCapturedContext: true);
            promptCount++;
            TrackAnalytics("AI Prompt Submitted", GetPromptAnalyticData(promptKey));
            string responseText = await request;
            TrackAnalytics("AI Response Generated", GetPromptAnalyticData(promptKey).Merge(GetResponseAnalyticData()));
            string filteredText = HtmlHelper.PreFilterContentString(responseText);
            PromptText = string.Empty;
            // The final response replaces whatever was streamed; for Continue it is prefixed with
            // the source text.
            CurrentContent = (isContinuing ? (sourceText + filteredText) : filteredText);
        }
        catch (Exception exception)
        {
            // Cancellation from Stop and remote invocation errors are only logged. Other failures
            // are also reported and show the error banner, and the new entry keeps whatever was
            // streamed.
            if (!(exception is TaskCanceledException) && !(exception is RemoteInvocationException))
            {
                ErrorReporter.SendSilentlyAsync(exception).Forget("SubmitCoreAsync");
                ShowError = true;
            }
            Microsoft.Extensions.Logging.LoggerExtensions.LogError(Loggers.AiWriter, exception, "SubmitCoreAsync: {ExceptionMessage}", (object)(exception.Message ?? string.Empty));
        }
        finally
        {
            // The source is cleared so StopGenerating cannot cancel a finished request.
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = null;
            IsGenerating = false;
            MenuVisible = true;
            this.GenerationComplete?.Invoke(this, EventArgs.Empty);
            this.PromptFocusRequested?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Picks the endpoint: Custom sends the prompt text, a tone key selects the change-tone
    /// endpoint, and any other key goes to the plain prompt endpoint. Each passes this object for
    /// streaming and needs cancellationTokenSource set by SubmitCoreAsync.
    /// </summary>
    private async Task<string> PostToConnectApiAsync(string sourceText, AiConnectPromptKeys promptKey, AiConnectToneKeys? toneKey, string prompt, AiConnectWriterData writerData)
    {
        ConfiguredTaskAwaitable<string> request;
        if (promptKey == AiConnectPromptKeys.Custom)
        {
            request = aiConnectApi.PostWriterPromptCustomAsync(sourceText, writerData, prompt, 50, 100, this, cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: true);
            return await request;
        }
        string result;
        if (!toneKey.HasValue)
        {
            request = aiConnectApi.PostWriterPromptAsync(sourceText, writerData, promptKey, this, cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: true);
            result = await request;
        }
        else
        {
            request = aiConnectApi.PostWriterChangeToneAsync(sourceText, writerData, toneKey.Value, this, cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: true);
            result = await request;
        }
        return result;
    }

    /// <summary>
    /// Posts with CancellationToken.None, so Stop does not affect session posts; retry attempt is
    /// always 0 here.
    /// </summary>
    private async Task WriterSessionAsync(AiConnectWriterSessionKeys key)
    {
        AiConnectWriterData writerData = GetWriterData(0);
        await aiConnectApi.PostWriterSessionAsync(writerData, key, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: true);
    }

    private AiConnectWriterData GetWriterData(int retryAttempt)
    {
        string conversationId = sessionId;
        IProject project = ProjectProvider.Current;
        // The project id is an empty string when there is no current project; the last value is
        // the number of entries after the viewed one.
        return new AiConnectWriterData(conversationId, project?.Guid.ToString() ?? string.Empty, retryAttempt, contentList.Count - CurrentContentIndex - 1);
    }

    private void Replace()
    {
        ApplyContent(replace: true);
    }

    private void InsertBelow()
    {
        ApplyContent(replace: false);
    }

    /// <summary>
    /// Converts the viewed HTML into editor content sized from the selection's font, then edits the
    /// pane in one transaction so it forms a single edit. A line break is inserted after the
    /// selection and the content goes after it. Replace then deletes the original selection plus
    /// that line break.
    /// </summary>
    private void ApplyContent(bool replace)
    {
        ITextRange selection = textPane.Document.Selection;
        int start = selection.Start;
        int length = selection.Length;
        int end = start + length;
        bool atLineStart = start == 0 || textPane.Document.Text[start - 1] == '\n';
        bool atLineEnd = end == textPane.Document.Text.Length || textPane.Document.Text[end] == '\n';
        var (state, hasLeadingList, hasTrailingList) = GetCurrentContentData(selection.Font);
        textPane.BeginTransaction();
        try
        {
            IContent content = Serializer.LoadContent(state);
            textPane.Select(end, 0);
            textPane.Editor.Insert('\n');
            // A leading list after mid-line text needs the line break kept so the list starts on
            // its own line.
            bool keepLeadingNewline = hasLeadingList && !atLineStart;
            // A trailing list before text on the same line gets a second break so it does not
            // swallow that text; the caret then moves one position back.
            if (hasTrailingList && !atLineEnd)
            {
                textPane.Editor.Insert('\n');
                textPane.Select(selection.Start - 1, 0);
            }
            // List type and font are cleared at the caret so the inserted content's own formatting
            // applies.
            textPane.Document.Selection.Paragraph.ListType = ListType.None;
            textPane.Document.Selection.Font.Reset();
            textPane.Editor.Insert(content, InsertionStyleInheritance.FromPrevious);
            if (replace)
            {
                // For a selection at 10 with length 5 and no kept break, it deletes 6 characters
                // from 10: the original text and the break at 15.
                int removedNewline = (!keepLeadingNewline ? 1 : 0);
                int deleteLength = length + removedNewline;
                textPane.Select(start, deleteLength);
                textPane.Editor.Delete();
            }
        }
        finally
        {
            textPane.EndTransaction();
        }
        // An empty source always counts as "insert", whatever the chosen mode.
        string insertAction = (InitialContentEmpty ? "insert" : (replace ? "replace" : "insert_below"));
        TrackAnalytics("AI Content Inserted", GetBasicPromptAnalyticData().SetItem("insert_action", insertAction).SetItem("insert_type", "manual"));
        // Stores Replace or Append, so NotifyClosing posts that key and skips the closed event.
        RequestClose(replace ? AiConnectWriterSessionKeys.Replace : AiConnectWriterSessionKeys.Append);
    }

    private (string StateText, bool HasLeadingList, bool HasTrailingList) GetCurrentContentData(ITextFont baseFont = null)
    {
        return GetContentData(CurrentContent, baseFont);
    }

    /// <summary>
    /// Turns HTML into blocks ending in newlines, builds and serializes an XML document, and loads
    /// it into a scratch editor. Selecting all yields a state string that LoadContent or
    /// Document.State accept. The first and last characters' paragraphs show whether the content
    /// starts or ends with a list.
    /// </summary>
    private (string StateText, bool HasLeadingList, bool HasTrailingList) GetContentData(string html, ITextFont baseFont = null)
    {
        IBlockGenerator blockGenerator = NewlineAdjustingBlockGenerator.BuildWithNewlineBlockTermination(new AiWriterBlockGenerator());
        Zaldaren.Text.Xml.BlockStyle baseBlockStyle = GetBaseBlockStyle(baseFont);
        IEnumerable<IBlock> generatedBlocks = blockGenerator.CreateBlocks(HtmlHelper.GetHtmlDocument(html).DocumentNode, baseBlockStyle);
        Zaldaren.Text.Xml.Document document = new Zaldaren.Text.Xml.Document(new Content
        {
            blocks = generatedBlocks.Select((IBlock b) => new Block(b)).ToArray()
        });
        using TextEditor textEditor = new TextEditor();
        string documentState = Serializer.SaveDocument(document);
        textEditor.Control.Document.State = documentState;
        textEditor.Control.SelectAll();
        string selectionState = textEditor.Control.Document.Selection.State;
        textEditor.Control.Select(0, 0);
        bool hasLeadingList = textEditor.Control.Document.Selection.Paragraph.ListType != ListType.None;
        textEditor.Control.Select(textEditor.Control.Document.GetTextLength() - 1, 0);
        bool hasTrailingList = textEditor.Control.Document.Selection.Paragraph.ListType != ListType.None;
        return (StateText: selectionState, HasLeadingList: hasLeadingList, HasTrailingList: hasTrailingList);
    }

    /// <summary>
    /// Only the font size is carried over; a null font, as in Copy, leaves the default block style.
    /// </summary>
    private Zaldaren.Text.Xml.BlockStyle GetBaseBlockStyle(ITextFont baseFont)
    {
        Zaldaren.Text.Xml.BlockStyle blockStyle = new Zaldaren.Text.Xml.BlockStyle();
        if (baseFont != null)
        {
            ((SpanStyleBase)blockStyle.baseSpanStyle).FontSize = baseFont.Size;
        }
        return blockStyle;
    }

    /// <summary>
    /// Each neighbour's tooltip describes the prompt that produced it; it is null at either end of
    /// the list.
    /// </summary>
    private void UpdateNavigationToolTips()
    {
        PreviousToolTip = (PreviousEnabled ? PromptDescriptionHelper.GetPromptDescription(contentList[CurrentContentIndex - 1]) : null);
        NextToolTip = (NextEnabled ? PromptDescriptionHelper.GetPromptDescription(contentList[CurrentContentIndex + 1]) : null);
    }

    private void PreviousContent()
    {
        if (PreviousEnabled)
        {
            CurrentContentIndex--;
        }
    }

    private void NextContent()
    {
        if (NextEnabled)
        {
            CurrentContentIndex++;
        }
    }

    private void StopGenerating()
    {
        cancellationTokenSource?.Cancel();
    }

    private void RequestClose(AiConnectWriterSessionKeys key)
    {
        sessionKey = key;
        this.CloseRequested?.Invoke(this, sessionKey);
    }

    /// <summary>
    /// Removes the viewed entry and shows the one before it: viewing index 2 of 3 leaves 2 entries
    /// and shows index 1.
    /// </summary>
    private void Discard()
    {
        contentList.RemoveAt(CurrentContentIndex);
        CurrentContentIndex = Math.Max(0, CurrentContentIndex - 1);
    }

    /// <summary>
    /// This and the other prompt helpers only fill the prompt box with a prefix and focus it, so
    /// the user finishes the text and submits it.
    /// </summary>
    private void ChangeAudience()
    {
        PromptText = Resources.AiWriterChangeAudiencePromptPrefix;
        this.PromptFocusRequested?.Invoke(this, EventArgs.Empty);
    }

    private void ChangeToneCustom()
    {
        PromptText = Resources.AiWriterChangeTonePromptPrefix;
        this.PromptFocusRequested?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Matches the string "1" only; any other value, including an int 1, goes through the plural
    /// format.
    /// </summary>
    private void WriteTopic(object paragraphCount)
    {
        PromptText = paragraphCount switch
        {
            null => Resources.AiWriterWriteTopicPromptPrefix, 
            "1" => Resources.AiWriterWriteOneParagraphPromptPrefix, 
            _ => string.Format(Resources.AiWriterWriteXParagraphsPromptPrefixFormatString, paragraphCount), 
        };
        this.PromptFocusRequested?.Invoke(this, EventArgs.Empty);
    }

    private void WriteBulletedList()
    {
        PromptText = Resources.AiWriterWriteBulletedListPromptPrefix;
        this.PromptFocusRequested?.Invoke(this, EventArgs.Empty);
    }

    private void WriteNumberedList()
    {
        PromptText = Resources.AiWriterWriteNumberedListPromptPrefix;
        this.PromptFocusRequested?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Renders the HTML into a scratch editor and copies all of it through the editor; no base font
    /// is passed, so the default size applies.
    /// </summary>
    private void Copy()
    {
        using TextEditor textEditor = new TextEditor();
        var (state, _, _) = ((!string.IsNullOrEmpty(SelectedHtml)) ? GetContentData(SelectedHtml) : GetCurrentContentData());
        textEditor.Control.Document.State = state;
        textEditor.Control.SelectAll();
        textEditor.Copy();
        TrackAnalytics("AI Content Copied", GetBasicPromptAnalyticData());
    }

    /// <summary>
    /// Every event gets the interaction set data and the data of the slide captured at
    /// construction.
    /// </summary>
    private void TrackAnalytics(string eventName, IDictionary<string, object> properties)
    {
        IDictionary<string, object> allProperties = properties.Merge(aiAnalyticsHelper.GetInteractionSetAnalyticsData(interactionSetData)).Merge(aiAnalyticsHelper.GenerateSlideAnalyticsData(slide));
        StandardAnalytics.Track(eventName, allProperties);
    }

    private IDictionary<string, object> GetPromptAnalyticData(AiConnectPromptKeys promptKey)
    {
        // prompt_number is read after SubmitCoreAsync has already counted the submission.
        return new Dictionary<string, object>().SetItem("prompt_number", promptCount).SetItem("prompt_triggers_content_generation", true).SetItem("prompt_suggested_field_value", promptKey.ToString());
    }

    private IDictionary<string, object> GetResponseAnalyticData()
    {
        // response_number and generation_attempt both equal promptCount, and each response counts
        // as one resource.
        return new Dictionary<string, object>().SetItem("response_type", "generation").SetItem("response_number", promptCount).SetItem("generation_attempt", promptCount).SetItem("generation_resource_count", 1).SetItem("generation_type", "text:edit");
    }

    private IDictionary<string, object> GetBasicPromptAnalyticData()
    {
        return new Dictionary<string, object>().SetItem("prompt_count", promptCount).SetItem("generation_attempts", promptCount);
    }
}
