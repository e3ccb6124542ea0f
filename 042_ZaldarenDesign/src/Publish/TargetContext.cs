using Zaldaren.Bridgewater.Player;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Serilog;
using Zaldaren.Doubles.Xml;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Progress;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish;

/// <summary>
/// One publish target of the publish dialog (its tab and settings panel) and the publish it runs:
/// the project's player is written into the project's output folder under the chosen folder, then
/// the target's own files (LMS manifests, documents, videos) are added by the derived contexts.
/// </summary>
public class TargetContext : IPublishTarget, IDisposable
{
    private CancellationTokenPlayerTaskState playerTaskState;

    public TargetContext()
    {
        Parts = PlayerParts.Html5 | PlayerParts.HtmlPlayer;
        Logger = Log.ForContext(GetType());
    }

    #region IPublishTarget

    public string Name { get; set; }

    /// <summary>
    /// The target's name in the invariant language (for logs and analytics).
    /// </summary>
    public string InvariantLanguageName { get; set; }

    public Image Icon { get; set; }

    public IPublishTargetBase UI { get; set; }

    public IPublishTargets PublishTargets { get; set; }

    public IProjectMetadata ProjectMetadata { get; set; }

    public virtual bool FeatureEnabled => true;

    /// <summary>
    /// The help topic of this target.
    /// </summary>
    public virtual InProductContentId? InProductContentId => null;

    public InProductContentId? LearnMoreContentIdForDisabledUi => FeatureEnabled ? null : InProductContentId;

    public virtual bool SupportsLanguages => true;

    public virtual bool SupportsPublishFormats => true;

    public virtual bool SupportsPropertiesControls => true;

    public virtual bool SupportsMobileControls => true;

    public virtual bool ExposesPlayerOptions => true;

    #endregion

    public IProject Project { get; set; }

    public IPlayerContentProvider PlayerContentProvider { get; set; }

    /// <summary>
    /// The scope of the publish (the whole project, a scene or a slide), as the target's properties set it.
    /// </summary>
    public PlayerWriterType PublishType { get; set; } = PlayerWriterType.Project;

    /// <summary>
    /// The parts of the player this target writes.
    /// </summary>
    public PlayerParts Parts { get; set; }

    public virtual bool SupportsTrackingData => false;

    /// <summary>
    /// The folder chosen in the target's panel (the project's default publish folder without one).
    /// </summary>
    public virtual string Folder
    {
        get => UI?.Folder ?? PublishTargets?.DefaultFolder;
        set
        {
            if (UI != null)
                UI.Folder = value;
        }
    }

    /// <summary>
    /// The name of the published content (file names are made from it).
    /// </summary>
    public virtual string ContentName => ProjectMetadata?.Title ?? Project?.GetFileNameFromTitle();

    public bool Cancelled { get; private set; }

    /// <summary>
    /// The error that ended the last publish, if one did.
    /// </summary>
    public Exception LastException { get; protected set; }

    protected ILogger Logger { get; }

    #region State

    public virtual void GetState(IXmlTextWriter writer) => UI?.GetState(writer);

    public virtual void SetState(string state) => UI?.SetState(state);

    #endregion

    #region Tracking

    public virtual LmsReporting GetReporting() => LmsReporting.CompletedIncomplete;

    public virtual int GetMinItemsToComplete() => 0;

    protected virtual IXApiData GetXApiData() => null;

    #endregion

    #region Publish

    /// <summary>
    /// Publishes the project with this target; the completed callback gets the outcome. The
    /// project's language settings are put back afterwards.
    /// </summary>
    public void Publish(object playerWriterFactory, PublishArgs args, PublishCompletedDelegate completedCallbackDelegate)
    {
        if (args == null)
            throw new ArgumentNullException(nameof(args));

        Cancelled = false;
        LastException = null;
        // The output type the chosen languages give (flat for no language or the primary one alone).
        if (Project != null)
            args.LanguageOutputType = LanguageOutputTypeResolver.ForPublish(Project, args.Languages, args.LanguageOutputType, args.IsReviewPublish);
        Logger.Information("Publish to {Target} starting {@Settings}", InvariantLanguageName ?? Name, CreatePublishBeginSettingsAnalyticsProperties(args));

        var settingBackup = Project != null ? new PublishSettingBackup(Project.PublishSetting) : null;
        try
        {
            DoPublish(playerWriterFactory, args, settingBackup, (sender, e) =>
            {
                if (LastException != null && e.FailureException == null)
                    e.FailureException = LastException;
                completedCallbackDelegate?.Invoke(sender, e);
            });
        }
        finally
        {
            settingBackup?.Restore();
        }
    }

    /// <summary>
    /// Writes the player into the project's output folder under the chosen folder, adds the
    /// target's own files and post-processing, and reports through the callback exactly once.
    /// </summary>
    protected virtual void DoPublish(object playerWriterFactory, PublishArgs args, PublishSettingBackup settingBackup,
        PublishCompletedDelegate completedCallbackDelegate)
    {
        UI?.UpdateParts();

        var title = ProjectMetadata?.Title ?? ContentName;
        var folder = GetFolderName(string.IsNullOrWhiteSpace(args.OutputFolder) ? Folder : args.OutputFolder);
        args.Success = false;
        args.Aborted = false;

        var (isValid, message) = ValidateOutputFolder(folder);
        if (!isValid)
        {
            args.Aborted = true;
            args.FailureException = new IOException(message);
            completedCallbackDelegate(this, args);
            return;
        }

        try
        {
            Directory.CreateDirectory(folder);
        }
        catch (Exception ex)
        {
            LastException = ex;
            args.FailureException = ex;
            completedCallbackDelegate(this, args);
            return;
        }

        try
        {
            var setting = Project.PublishSetting;
            setting.Languages = args.Languages ?? [Project.Languages.PrimaryLanguage];
            setting.PrimaryLanguage = args.PrimaryLanguage ?? Project.Languages.PrimaryLanguage;
            setting.LanguageOutputType = args.LanguageOutputType;

            // Each language in its own folder writes a player per language, in a folder named after it;
            // a single chosen translation comes out in that language; else the primary language's player
            // holds the languages it publishes.
            var separate = args.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders;
            var languages = separate ? setting.Languages
                : [args.LanguageOutputType == LanguageOutputType.SingleLanguageFolder ? setting.Languages[0] : setting.PrimaryLanguage];

            using (playerTaskState = new CancellationTokenPlayerTaskState(System.Threading.CancellationToken.None))
            {
                bwContent content = null;
                foreach (var language in languages)
                {
                    setting.Language = language;
                    var languageFolder = separate ? Path.Combine(folder, language.Name) : folder;
                    var worker = new PublishWorker(Project, PlayerWriterType.Publish | PublishType, Parts, PlayerContentProvider ?? Project,
                        playerTaskState, playerWriterFactory as IPlayerWriterFactory ?? new PlayerWriterFactory(), args.Files, languageFolder)
                    {
                        XApiData = GetXApiData(),
                        PublishSettingsOverride = CreatePublishSettingsOverride(),
                    };

                    if (!worker.PerformPublish() || Cancelled)
                    {
                        content = null;
                        break;
                    }

                    content = worker.Writer.Content;
                    args.SetContentForLanguage(language, content);
                    SaveFiles(worker.Writer, languageFolder, title);
                }

                if (content != null)
                {
                    if (PerformPostProcessing(new NullProgressProvider<PublishProgressSectionId>(), content, args))
                    {
                        args.OutputFolder = folder;
                        GetPublishArgs(args);
                        UpdateActions(args.Actions, title, folder);
                        args.ShowSuccess = true;
                        args.Success = !Cancelled;
                    }
                }

                args.Cancelled = Cancelled;
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Publish to {Target} failed", InvariantLanguageName ?? Name);
            LastException = ex;
            args.FailureException = ex;
        }
        finally
        {
            playerTaskState = null;
            completedCallbackDelegate(this, args);
        }
    }

    /// <summary>
    /// Adds the target's own files to the written player (the base writes none).
    /// </summary>
    protected virtual void SaveFiles(IPlayerService service, string folder, string title)
    {
    }

    /// <summary>
    /// Work after the player is written (e.g. encoding a video from it); false stops the publish.
    /// </summary>
    protected virtual bool PerformPostProcessing(IProgressProvider<PublishProgressSectionId> progressProvider, bwContent content, PublishArgs args) => true;

    /// <summary>
    /// Publish settings that replace the project's own for this target; null keeps the project's.
    /// </summary>
    protected virtual IPlayerPublishSettings CreatePublishSettingsOverride() => null;

    /// <summary>
    /// The outcome's files and folder as the success page shows them.
    /// </summary>
    public virtual PublishArgs GetPublishArgs(PublishArgs args) => args;

    /// <summary>
    /// Points the share actions (zip, FTP, e-mail, open folder) at the published folder.
    /// </summary>
    protected virtual void UpdateActions(IList<IPublishAction> actions, string title, string folder)
    {
        if (actions == null)
            return;

        foreach (var action in actions.OfType<Actions.FilePublishAction>())
        {
            action.RelativePath = folder;
            action.ZipFileName = FileHelper.MakeLegalFileName(string.IsNullOrWhiteSpace(title) ? Path.GetFileName(folder) : title) + ".zip";
        }
    }

    protected virtual IDictionary<string, object> CreatePublishBeginSettingsAnalyticsProperties(PublishArgs publishArgs) =>
        new Dictionary<string, object>
        {
            ["Target"] = InvariantLanguageName ?? Name,
            ["Parts"] = Parts.ToString(),
            ["LanguageCount"] = publishArgs.Languages?.Count ?? 0,
            ["LanguageOutputType"] = publishArgs.LanguageOutputType.ToString(),
        };

    /// <summary>
    /// The project's output folder under the given folder.
    /// </summary>
    protected string GetFolderName(string folder) => Path.Combine(folder ?? string.Empty, Project.OutputFolderName);

    /// <summary>
    /// Whether the output folder can be published to: a full path, not too long, on an existing drive.
    /// </summary>
    protected (bool isValid, string message) ValidateOutputFolder(string folder)
    {
        if (string.IsNullOrWhiteSpace(folder) || !Path.IsPathRooted(folder))
            return (false, string.Format("The output folder \"{0}\" is not a full path.", folder));

        try
        {
            PathHelper.ThrowIfPathIsTooLong(folder);
        }
        catch (PathTooLongException ex)
        {
            return (false, ex.Message);
        }

        var root = Path.GetPathRoot(folder);
        if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
            return (false, string.Format("The drive of the output folder \"{0}\" does not exist.", folder));

        return (true, string.Empty);
    }

    /// <summary>
    /// Opens the published content (its launch page, else the first published file).
    /// </summary>
    public virtual void View(IList<string> files, ILanguage language = null)
    {
        var file = GetLaunchPage(files);
        if (string.IsNullOrEmpty(file))
            return;

        using (Process.Start(new ProcessStartInfo { FileName = file, UseShellExecute = true }))
        {
        }
    }

    /// <summary>
    /// The page a course starts from, as its launch pages name it (the LMS launch page where one was
    /// written, else the player's launch page), else the first published file.
    /// </summary>
    internal string GetLaunchPage(IList<string> files) =>
        new[] { ContentFileNameBuilder.LmsFileName, (PlayerContentProvider ?? Project)?.PlayerPublishSettings.ContentName + ".html" }
            .Select(page => files?.FirstOrDefault(f => string.Equals(Path.GetFileName(f), page, StringComparison.OrdinalIgnoreCase)))
            .FirstOrDefault(f => f != null) ?? files?.FirstOrDefault();

    /// <summary>
    /// The publish targets dispose their targets with the dialog: the target's panel goes with it.
    /// </summary>
    public void Dispose() => (UI as IDisposable)?.Dispose();

    /// <summary>
    /// Cancels a running publish.
    /// </summary>
    public virtual void Cancel() => OnCancel(this, EventArgs.Empty);

    protected void OnCancel(object sender, EventArgs e)
    {
        Cancelled = true;
        playerTaskState?.Cancel();
    }

    #endregion
}
