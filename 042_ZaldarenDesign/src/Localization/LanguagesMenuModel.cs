/*
 * Builds the list of languages shown in a languages menu, with each entry's review state and
 * commands, and runs the actions those commands trigger: publish, import review updates, save a
 * language copy, remove a language, and two debug JSON tools. The constructor merges project,
 * language, stack and publish messages into one stream. A Scan over that stream keeps the latest
 * review dictionary, keyed by language name. That stream is combined with the translation-running
 * state so the list is rebuilt when either changes. Each rebuild maps project languages through
 * MapProjectLanguageToMenuLanguage and BuildCommands, and pushes the result into a BehaviorSubject
 * that MenuLanguagesObservable exposes. The pipeline's subscription lives until Dispose.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.ComponentModel;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;
using Zaldaren.Design.UI;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Wpf;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System.IO;
using System.Windows.Forms;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using Command = Zaldaren.Design.Commands.Command;
using EventChanged = Zaldaren.Windows.Forms.Commands.UICommandMessages.EventChanged;
using System;
using static Zaldaren.Globalization.Translation.Messages;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Zaldaren.Design.Localization;

/// <summary>
/// Centralized view of translations publishing to support powering both the ribbon control and the languages dialog in the future.
/// </summary>
public class LanguagesMenuModel : IDisposable
{
    /// <summary>
    /// Tags where each review dictionary came from. The Scan in the constructor only merges Publish
    /// results into the previous dictionary; Get and Project results replace it, and Init is only
    /// the Scan seed.
    /// </summary>
    private enum ReviewSource
    {
        Init,
        Get,
        Publish,
        Project
    }

    /// <summary>
    /// Group names are the second element of each command tuple; an empty string means the command
    /// has no group.
    /// </summary>
    public const string ValidationGroupName = "validation";
    public const string ReviewGroupName = "review";

    private readonly IReviewChangeRequestsImporter changeRequestsImporter;
    private readonly IIdentification identification;
    private readonly ITranslationsJsonBuilder translationsJsonBuilder;
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly ITranslationRunning translationRunning;
    /// <summary>
    /// Starts with an empty list and holds the latest built list, so a late subscriber to
    /// MenuLanguagesObservable gets the current menu at once.
    /// </summary>
    private readonly BehaviorSubject<IList<IMenuLanguage>> menuLanguagesSubject;
    private IDisposable? menuLanguagesSubscription;

    /// <summary>
    /// Gets the observable that emits language changes.
    /// </summary>
    public IObservable<IList<IMenuLanguage>> MenuLanguagesObservable => menuLanguagesSubject.AsObservable();

    private MainForm MainForm => Command.MainForm;
    private SlideView SlideView => MainForm?.SlideView;

    public LanguagesMenuModel(
        IReviewChangeRequestsImporter changeRequestsImporter,
        IMessageDispatcher messageDispatcher,
        IIdentification identification,
        ITranslationsJsonBuilder translationsJsonBuilder,
        JoinableTaskFactory joinableTaskFactory,
        ITranslationRunning translationRunning)
    {
        this.changeRequestsImporter = changeRequestsImporter;
        this.identification = identification;
        this.translationsJsonBuilder = translationsJsonBuilder;
        this.joinableTaskFactory = joinableTaskFactory;
        this.translationRunning = translationRunning;
        // A project switch emits a null dictionary, which drops all review data, so every language
        // shows as not yet published until new stack data arrives.
        var projectChanged = messageDispatcher.GetObservable<EventChanged>()
            .Where(message => ((ProjectEvent)message.EventCode).HasFlag(ProjectEvent.CurrentProjectChanged))
            .Select(_ => (ReviewSource.Project, (Dictionary<string, (int, string, string)>)null!));

        // A change to the language set also resets the review dictionary to null, the same as a
        // project switch.
        var languagesUpdated = messageDispatcher.GetObservable<LanguagesChanged>()
            .Select(_ => (ReviewSource.Project, (Dictionary<string, (int, string, string)>)null!));

        // Stack results carry the full review dictionary and replace whatever was held before.
        var stackChanged = messageDispatcher.GetObservable<Zaldaren.Design.Publish.Messages.GetStacksSuccess>()
            .Select(message => (ReviewSource.Get, message.LanguageData));

        // Publish results may cover only the languages just published, so the Scan merges them
        // into the existing dictionary instead of replacing it.
        var projectPublished = messageDispatcher.GetObservable<Zaldaren.Design.Publish.Messages.PublishedToReview>()
            .Select(message => (ReviewSource.Publish, message.LanguageData));

        // Scan does not emit its seed, so nothing flows until the first message arrives. For
        // example, Get with {fr, de} followed by Publish with {fr} yields the Get dictionary with
        // the fr entry overwritten; a later project change resets it to null.
        var languagesDictionaryObservable = projectChanged.Merge(languagesUpdated)
            .Merge(stackChanged)
            .Merge(projectPublished)
            .Scan((ReviewSource.Init, (Dictionary<string, (int, string, string)>)null!), (previous, current) =>
            {
                if (current.Item1 == ReviewSource.Publish)
                {
                    // UpdateDictionary writes into previous.Item2 in place when it is not null, so
                    // the dictionary that came from Get is the same instance that gets updated.
                    return (ReviewSource.Publish, UpdateDictionary(previous.Item2, current.Item2.ToList()));
                }
                return current;
            }).Select(tuple => tuple.Item2);

        // Each distinct IsTranslating change first switches to the main thread before it is
        // re-emitted, so the rebuild it triggers runs there. Concat keeps those async hops in
        // order, and StartWith supplies the current value so CombineLatest can fire as soon as the
        // first dictionary arrives.
        var isTranslatingStreamCombined = Observable.Concat(
            translationRunning.IsTranslatingChanged.DistinctUntilChanged()
                .Select(isTranslating => Observable.FromAsync(async () =>
                {
                    await joinableTaskFactory.SwitchToMainThreadAsync();
                    return isTranslating;
                })))
            .StartWith(translationRunning.IsTranslating);

        // The translating flag itself is discarded; its only role is to force a rebuild, since
        // BuildCommands reads translationRunning.IsTranslating to enable or disable the delete
        // command.
        var menuLanguagesObservable = languagesDictionaryObservable
            .CombineLatest(isTranslatingStreamCombined, (languagesDictionary, _) =>
                languagesDictionary)
            .Select((Dictionary<string, (int, string, string)> languagesDictionary)=> {
            // With no current project, or one that is not multi-language, the menu is an empty
            // list.
            if (ProjectProvider.Current?.IsMultiLanguageProject != true)
            {
                return new List<IMenuLanguage>();
            }

            return ProjectProvider.Current.Languages.Select(projectLanguage =>
                    MapProjectLanguageToMenuLanguage(projectLanguage, languagesDictionary)).OrderBy(menuLang => menuLang, menuItemSorter)
                .ToList();
        });

        menuLanguagesSubject = new BehaviorSubject<IList<IMenuLanguage>>(new List<IMenuLanguage>());
        // Subscribing the subject directly forwards every rebuilt list, and any error or
        // completion of the pipeline, into the subject.
        menuLanguagesSubscription = menuLanguagesObservable.Subscribe(menuLanguagesSubject);
    }

    /// <summary>
    /// Maps project language to menu language.
    /// </summary>
    private IMenuLanguage MapProjectLanguageToMenuLanguage(
        ILanguage projectLanguage,
        Dictionary<string, (int ChangesCount, string ReviewUrl, string Status)>? reviewStackDictionary)
    {
        // Relies on a current project; the only caller runs after the multi-language check has
        // confirmed one exists.
        var project = ProjectProvider.Current;
        // With a null dictionary the tuple stays (0, "", ""). On a key miss, TryGetValue
        // overwrites it with default, which is (0, null, null). GetImportViewOrPublishCommands
        // tests the URL with IsNullOrEmpty, so both cases read as "not published".
        var reviewTuple = new ValueTuple<int, string, string>(0, string.Empty, string.Empty);
        reviewStackDictionary?.TryGetValue(projectLanguage.Name, out reviewTuple);

        // A language counts as the source only when it equals the project's primary language.
        var isSource = Equals(projectLanguage, project.Languages.PrimaryLanguage);

        return new MenuLanguage
        {
            Language = projectLanguage,
            IsSource = isSource,
            
            PendingChangesCount = reviewTuple.Item1,
            ReviewUrl = reviewTuple.Item2,
            ReviewStatus = reviewTuple.Item3,
            Commands = BuildCommands(projectLanguage, isSource, reviewTuple,
                () => ImportUpdates(projectLanguage))
        };
    }

    private readonly MenuItemSorter menuItemSorter = new();

    /// <summary>
    /// The returned list keeps this order: the review and validation commands, then save-as, then
    /// delete, then the two debug commands for internal users on translation languages.
    /// </summary>
    private IList<(ICommand, string)> BuildCommands(ILanguage language, bool isSource,
        (int PendingChangesCount, string ReviewUrl, string Status) reviewTuple, Action importAction, bool importAll = false)
    {
        // The publish command is always built, but GetImportViewOrPublishCommands only includes it
        // when the language has no review URL.
        var publishCommand = new ActionWrapperCommand(Zaldaren.Design.Properties.Resources.Publish, true, () => PublishLanguage(language));
        var importViewOrPublishCommands = GetImportViewOrPublishCommands(isSource, reviewTuple.PendingChangesCount,
            reviewTuple.ReviewUrl, importAction, publishCommand, importAll);

        // The source language can always be saved. A translation can be saved when the
        // LocalizationPlg feature is off, or when LocalizationCanPublishTranslations is available.
        bool isOpenEnabled = isSource || !Features.LocalizationPlg.IsAvailable() || Features.LocalizationCanPublishTranslations.IsAvailable();

        var saveAsCommand = new ActionWrapperCommand(isSource ? Zaldaren.Design.Properties.Resources.SaveSourceAs : Zaldaren.Design.Properties.Resources.SaveTranslationAs, true,
            () => SaveAs(language)) { Enabled = isOpenEnabled };

        importViewOrPublishCommands.Add((saveAsCommand, string.Empty));
        // The delete command is disabled while a translation is running, and RemoveLanguage checks
        // the same flag again before acting.
        importViewOrPublishCommands.Add((CreateDeleteFromProjectCommand(isSource, translationRunning.IsTranslating, () => RemoveLanguage(language)), string.Empty));
        
        // The debug tools appear only when identification reports an internal user, and never on
        // the source language.
        if (!isSource && identification.IsInternal)
        {
            importViewOrPublishCommands.Add((new ActionWrapperCommand("Debug translations.json", true, () => GenerateDebugTranslationsJson(language)), string.Empty));
            importViewOrPublishCommands.Add((new ActionWrapperCommand("Debug import changes from JSON", true, () => ImportFromJsonFile(language)), string.Empty));
        }

        return importViewOrPublishCommands;
    }

    /// <summary>
    /// There are two shapes. With no review URL, the result is a disabled "publish to review" hint
    /// in the review group plus the publish command. Otherwise, it is an import or no-updates entry
    /// in the validation group followed by a "view in review" entry. For example, 3 pending changes
    /// format the import label with 3 and run importAction, while 0 gives a disabled "no updates
    /// pending" item.
    /// </summary>
    public static IList<(ICommand, string)> GetImportViewOrPublishCommands(bool isSource, int pendingChangesCount, string reviewUrl, Action importAction, ICommand publishCommand, bool importAll = false)
    {
        if (string.IsNullOrEmpty(reviewUrl))
        {
            return new List<(ICommand, string)>
            {
                (new ActionWrapperCommand(Zaldaren.Design.Properties.Resources.PublishToReviewToValidateTranslations, true)
                    { Enabled = false }, ReviewGroupName),
                (publishCommand, string.Empty)
            };
        }

        var commands = new List<(ICommand, string)>();
        // validationGroupList refers to the same list as commands, so the validation entry always
        // comes before the review entry.
        var validationGroupList = commands;

        var (item1, item2) = pendingChangesCount > 0
            ? (new ActionWrapperCommand(string.Format(importAll
                ? Zaldaren.Design.Properties.Resources.ImportAllUpdatesParenthesisCount
                : Zaldaren.Design.Properties.Resources.ImportUpdatesParenthesesCount, pendingChangesCount), !isSource, importAction),
                ValidationGroupName)
            : (new ActionWrapperCommand(Zaldaren.Design.Properties.Resources.NoUpdatesPending, !isSource) { Enabled = false },
                ValidationGroupName);

        validationGroupList.Add((item1, item2));

        // The URL is known to be non-empty here, so the second argument is false only for a
        // whitespace-only URL. OpenUrl also filters the scheme.
        commands.Add((new ActionWrapperCommand(Zaldaren.Design.Properties.Resources.ViewInReview360DotDotDot,
            !string.IsNullOrWhiteSpace(reviewUrl), () => OpenUrl(reviewUrl)), ReviewGroupName));

        return commands;
    }

    /// <summary>
    /// With a null dictionary, a new one is built from the updates, and ToDictionary throws if an
    /// update key appears twice. Otherwise the dictionary is changed in place and returned, and a
    /// later update for the same key wins.
    /// </summary>
    private static Dictionary<string, (int ChangesCount, string ReviewUrl, string Status)> UpdateDictionary(
        Dictionary<string, (int ChangesCount, string ReviewUrl, string Status)> dictionary,
        IEnumerable<KeyValuePair<string, (int ChangesCount, string ReviewUrl, string Status)>> updates)
    {
        if (dictionary == null)
        {
            return updates.ToDictionary(update => update.Key, update => update.Value);
        }

        foreach (var update in updates)
        {
            dictionary[update.Key] = update.Value;
        }

        return dictionary;
    }

    /// <summary>
    /// Only absolute http or https URLs are opened; relative URLs and other schemes are ignored
    /// without any message.
    /// </summary>
    public static void OpenUrl(string url)
    {
        if (Uri.TryCreate(url, UriKind.Absolute, out var uri) &&
            (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
        {
            CommonUtils.OpenLink(url);
        }
    }

    /// <summary>
    /// Saves as a language.
    /// </summary>
    /// <param name="language">The language.</param>
    public void SaveAs(ILanguage language)
    {
        using var dialog = new SaveFileDialog();

        dialog.Filter = Zaldaren.Design.Properties.Resources.StoryFilter;
        // A project file named Course, with a language whose Name is fr and DisplayName is French,
        // suggests the file name "Course-fr (French)" in the project's folder.
        dialog.FileName =
            $"{Path.GetFileNameWithoutExtension(ProjectProvider.Current.ProjectFile.FileName)}-{language.Name} ({language.DisplayName})";
        dialog.InitialDirectory = Path.GetDirectoryName(ProjectProvider.Current.ProjectFile.FileName);
        if (Dialog.ShowDialog(dialog, MainForm) == DialogResult.OK)
        {
            var targetPath = dialog.FileName;
            string folder = Path.GetDirectoryName(targetPath);
            // Main-form progress is suspended so the modal progress dialog shows the export; the
            // finally block always resumes it.
            MainForm.SuspendProgress();
            try
            {
                using (var progressDialog = new ProgressDialog { StartPosition = FormStartPosition.CenterScreen })
                {
                    // Relays project-file progress events to the dialog, except those that specify
                    // StepBy, for as long as this using block lasts.
                    using (Observable.FromEventPattern<ProgressEventHandler, ProgressEventArgs>(
                                       handler => ProjectFile.Progress += handler,
                                       handler => ProjectFile.Progress -= handler)
                                  .Subscribe(e =>
                                  {
                                      if (!e.EventArgs.IsSpecified(ProgressSpecified.StepBy))
                                      {
                                          progressDialog.Progress(this, e.EventArgs);
                                      }
                                  }))
                    {
                        var title = string.Format(Zaldaren.Design.Properties.Resources.ExportByLanguageProgressTitle,
                            language.DisplayName);
                        // Shows the dialog with the title and an upper bound equal to the
                        // project's total slide count, starting at 0.
                        progressDialog.Progress(this,
                            new ProgressEventArgs(this, ProgressOperation.Show, ProgressSpecified.Message |
                                                                                ProgressSpecified.UpperBound,
                                title, ProjectProvider.Current.TotalSlideCount, 0));

                        // The export starts from the dialog's Shown event, so it runs once the
                        // modal dialog is visible. Setting DialogResult afterwards closes the
                        // dialog whether or not the export succeeded; the folder is opened only on
                        // success.
                        using (Observable.FromEventPattern(handler => progressDialog.Shown += handler,
                                      handler => progressDialog.Shown -= handler)
                                  .Subscribe(e =>
                                  {
                                      if (ProjectProvider.Current.ProjectFile.ExportLanguageToPath(language, targetPath,
                                              progressDialog))
                                      {
                                          CommonUtils.OpenFolder(folder);
                                      }

                                      progressDialog.DialogResult = DialogResult.OK;
                                  }))
                        {
                            // ShowDialog blocks here until the Shown handler sets DialogResult,
                            // and then the two subscriptions are disposed.
                            progressDialog.ShowDialog(Command.MainForm);
                        }
                    }
                }
            }
            finally
            {
                MainForm.ResumeProgress();
            }
        }
    }

    /// <summary>
    /// The delete command is disabled, but still built, while a translation is running.
    /// </summary>
    internal static ActionWrapperCommand CreateDeleteFromProjectCommand(bool isSource, bool isTranslating, Action removeLanguage)
    {
        return new ActionWrapperCommand(
            Zaldaren.Design.Properties.Resources.DeleteFromProject, !isSource, removeLanguage){ Enabled = !isTranslating };
    }

    /// <summary>
    /// Removes a language from the project.
    /// </summary>
    /// <param name="language">The language.</param>
    public void RemoveLanguage(ILanguage language)
    {
        // The primary language is never removed, nothing is removed while a translation runs, and
        // the user must confirm with OK.
        if (Equals(language, ProjectProvider.Current.Languages.PrimaryLanguage))
        {
            return;
        }

        if (translationRunning.IsTranslating)
        {
            return;
        }

        if (MessageBoxEx.Show(Zaldaren.Design.Properties.Resources.DeleteLanguageMessage,
                string.Format(Zaldaren.Design.Properties.Resources.DeleteLanguage, language.DisplayName), MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning) != DialogResult.OK)
        {
            return;
        }

        // Before removing the language on display, pending slide edits are committed and the
        // display switches to the primary language, so the display language never points at a
        // removed language.
        if (Equals(language, ProjectProvider.Current.Languages.DisplayLanguage))
        {
            SlideView?.Commit(false, true);
            ProjectProvider.Current.Languages.SetDisplayLanguage(ProjectProvider.Current.Languages.PrimaryLanguage,
                DisplayLanguageChangeReason.LanguageRemoved);
        }

        ProjectProvider.Current.Languages.RemoveLanguage(language);

        // Once only the primary language is left, a "bylanguage" sidebar location is reset to
        // right or left to match the primary language's direction. The player text direction is
        // reset the same way when language controls it.
        if (ProjectProvider.Current.Languages.Count == 1)
        {
            // resetting so that you can still publish LoB with left.
            if (ProjectProvider.Current.PlayerData.GetSidebarLocation() == "bylanguage")
            {
                ProjectProvider.Current.PlayerData.SetSidebarLocation(
                    ProjectProvider.Current.Languages.PrimaryLanguage.IsRightToLeft ? "right" : "left");
            }

            if (ProjectProvider.Current.PlayerData.LanguageControlsTextDirection)
            {
                ProjectProvider.Current.PlayerData.SetTextDirection(
                    ProjectProvider.Current.Languages.PrimaryLanguage.IsRightToLeft
                        ? PlayerTextDirection.RightToLeft
                        : PlayerTextDirection.LeftToRight);
            }
        }

        // Every completed removal marks the project as changed.
        ProjectProvider.Current.MakeDirty(false);
    }

    /// <summary>
    /// Publishes a language.
    /// </summary>
    /// <param name="language">The language.</param>
    public void PublishLanguage(ILanguage language)
    {
        // Publishing goes through the shared PublishCommand with a one-language array as its
        // argument.
        Command.GetCommand<PublishCommand>().Execute(null, new[] { language });
    }

    /// <summary>
    /// Imports updates.
    /// </summary>
    /// <param name="language">The language.</param>
    public void ImportUpdates(ILanguage language)
    {
        // Single-language import is delegated entirely to the review change-requests importer.
        changeRequestsImporter.Import(language);
    }

    /// <summary>
    /// Imports all updates.
    /// </summary>
    public void ImportAllUpdates()
    {
        changeRequestsImporter.ImportAll();
    }

    /// <summary>
    /// Generates the debug translations json.
    /// </summary>
    /// <remarks>
    /// Prompts user for save location, generates translations.json from the ILanguages design data,
    /// and saves it to the specified location.
    /// </remarks>
    private void GenerateDebugTranslationsJson(ILanguage language)
    {
        var project = ProjectProvider.Current;
        // With no project, or if the user cancels the dialog, the method returns without any
        // message.
        if (project == null)
        {
            return;
        }

        using var dialog = new SaveFileDialog
        {
            Filter = "JSON files (*.json)|*.json|All files (*.*)|*.*",
            FileName = "translations.json",
            DefaultExt = "json",
            InitialDirectory = Path.GetDirectoryName(project.ProjectFile.FileName)
        };

        if (Dialog.ShowDialog(dialog, MainForm) != DialogResult.OK)
        {
            return;
        }

        string filePath = dialog.FileName;

        try
        {
            // Blocks on the async generation, passing the window handle, a caption, a message and
            // a 500 ms delay to this Run overload. Any exception that escapes Run, including a
            // cancellation, is shown in an error box.
            joinableTaskFactory.Run(async cancellationToken =>
                {
                    await GenerateTranslationsJsonAsync(language, project, filePath, cancellationToken);
                }, MainForm.Handle, "Generating translations.json",
                $"Generating debug translations.json for {language.DisplayName}...", TimeSpan.FromMilliseconds(500));
        }
        catch (Exception ex)
        {
            MessageBoxEx.Show($"Failed to generate translations.json: {ex.Message}", "Error", MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }

    private async Task GenerateTranslationsJsonAsync(ILanguage language, IProject project, string filePath,
        CancellationToken cancellationToken)
    {
        // Create a temporary publish folder
        string tempFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(tempFolder);

        try
        {
            // Minimal publish settings come from an empty XML root, with only the target and
            // primary languages set on top.
            var preliminaryPublishSettings = PublishSetting.FromXml("<root></root>", string.Empty);
            preliminaryPublishSettings.Language = language;
            preliminaryPublishSettings.PrimaryLanguage = project.Languages.PrimaryLanguage;

            var playerPublishSettings =
                new PlayerPublishSettings(preliminaryPublishSettings, string.Empty, project.Title);

            // A preview of the base player parts with translation files included is enough for the
            // translations builder to read from.
            var settings = new PlayerWriterSettings(new List<string>(), playerPublishSettings.ContentName)
            {
                Parts = PlayerParts.Base,
                PublishType = PlayerWriterType.Preview,
                IncludeTranslationFiles = true,
                PublishSettingsOverride = playerPublishSettings
            };

            var writer = PlayerWriter.Create(tempFolder, settings);

            writer.ContentProvider = project;
            // Cancellation is checked before the build and again before writing, so a cancelled
            // run leaves the chosen file untouched.
            cancellationToken.ThrowIfCancellationRequested();

            var translations = translationsJsonBuilder.Build(writer, project);

            // A null result writes nothing and shows no message.
            if (translations != null)
            {
                cancellationToken.ThrowIfCancellationRequested();

                string jsonString = new CamelCaseJsonConvertSerializer().Serialize(translations);

                // Save to the user-specified location
                using (StreamWriter file = Zaldaren.Configuration.Instances.FileSystem.FileCreateText(filePath))
                {
                    await file.WriteAsync(jsonString).ConfigureAwait(false);
                }

                try
                {
                    // Tries to open the JSON with its shell-associated program; if that throws,
                    // opens the containing folder instead.
                    System.Diagnostics.Process.Start(
                        new System.Diagnostics.ProcessStartInfo(filePath) { UseShellExecute = true });
                }
                catch
                {
                    CommonUtils.OpenFolder(Path.GetDirectoryName(filePath));
                }
            }
        }
        finally
        {
            // Clean up temporary folder
            try
            {
                // Cleanup errors are swallowed so they never replace the result or the exception
                // from the try block.
                if (Directory.Exists(tempFolder))
                {
                    Directory.Delete(tempFolder, true);
                }
            }
            catch
            {
                // Ignore cleanup errors
            }
        }
    }

    /// <summary>
    /// Imports changes from a JSON file.
    /// </summary>
    /// <remarks>
    /// Prompts user for JSON file location, reads the file,
    /// and passes the JSON string to the importer.
    /// </remarks>
    private void ImportFromJsonFile(ILanguage language)
    {
        var project = ProjectProvider.Current;
        // Unlike the debug JSON export, a missing project here produces an error message.
        if (project == null)
        {
            MessageBoxEx.Show("No project is currently loaded.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        using var dialog = new OpenFileDialog
        {
            Filter = "JSON files (*.json)|*.json|All files (*.*)|*.*",
            Title = "Select JSON file to import",
            CheckFileExists = true,
            CheckPathExists = true,
            InitialDirectory = Path.GetDirectoryName(project.ProjectFile.FileName)
        };

        // CheckFileExists and CheckPathExists make the dialog only return existing files; any
        // importer exception is shown and not rethrown.
        if (Dialog.ShowDialog(dialog, MainForm) == DialogResult.OK)
        {
            string filePath = dialog.FileName;

            try
            {
                // Import using the changeRequestsImporter
                changeRequestsImporter.ImportFromFile(filePath, language, false);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show($"Failed to import from JSON file: {ex.Message}", "Import Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Disposes the resources used by the LanguagesMenuModel.
    /// </summary>
    public void Dispose()
    {
        // Disposing the subscription detaches the pipeline from the message streams, so the
        // subject receives no more lists. Clearing the field makes a second Dispose call do
        // nothing.
        menuLanguagesSubscription?.Dispose();
        menuLanguagesSubscription = null;
    }
}
