/*
 * Publishes the current project to one or more Word .docx files. DoPublish resolves and prepares
 * the output folder, then Publish builds the documents on a background STA worker while the
 * calling thread waits, and finally the publish actions and success texts are written into the
 * arguments. Each document starts from the configured template, is filled by PublishCore and is
 * saved under a name made free in the folder. A single document is written for non-localized
 * output or when only the primary language is requested; otherwise one document per language is
 * written. Every exit path of DoPublish calls completedCallbackDelegate exactly once.
 */
using Zaldaren.ComponentModel;
using Zaldaren.Design.Publish.Actions;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using JetBrains.Annotations;
using Zaldaren.IO;
using IPublishAction = Zaldaren.Windows.Forms.Publishing.IPublishAction;
namespace Zaldaren.Design.Publish;

public class OpenXmlWordTargetContext : TargetContext
{
    #region constructors ----------

    public OpenXmlWordTargetContext()
    {
        Parts = PlayerParts.Base;
    }

    #endregion

    #region properties ----------

    public override InProductContentId? InProductContentId => Zaldaren.InProductContentId.OpenXmlWordConversion;

    #endregion

    /// <summary>
    /// Converts the project to the supported format described by this context.
    /// </summary>
    /// <param name="playerWriterFactory">The writer factory.</param>
    /// <param name="args">The arguments.</param>
    /// <param name="settingBackup">The setting backup.</param>
    protected override void DoPublish(object playerWriterFactory, PublishArgs args, [CanBeNull] PublishSettingBackup settingBackup,
        PublishCompletedDelegate completedCallbackDelegate)
    {
        UI.UpdateParts();

        var mainForm = MainFormBase.Current;
        var folder = args.OutputFolder;
        var title = ((IProjectBase)Project).GetTitle(true);
        // A blank output folder falls back to the default publish folder, and the project's output
        // folder name is then appended, so the documents always go into a subfolder.
        if (string.IsNullOrWhiteSpace(folder))
        {
            folder = PublishTargets.DefaultFolder;
        }

        folder = Path.Combine(folder, Project.OutputFolderName);
        // Both flags are reset so the callback never reports a result left over from an earlier
        // run with the same args object.
        args.Success = false;
        args.Aborted = false;

        // A failed validation aborts before anything is created on disk and shows the returned
        // message.
        var result = ValidateOutputFolder(folder);
        if (!result.isValid)
        {
            args.Aborted = true;
            MessageBoxEx.ShowWarning(result.message);
            completedCallbackDelegate(this, args);
            return;

        }

        DirectoryInfo di;
        try
        {
            di = new DirectoryInfo(folder);
            // Only the immediate parent is checked; declining the prompt aborts, while accepting
            // creates the parent, and the target folder itself is created next.
            if (di.Parent is { Exists: false })
            {
                if (!PromptToCreateMissingDirectory(di.Parent))
                {
                    args.Aborted = true;
                    completedCallbackDelegate(this, args);
                    return;
                }
            }

            if (!di.Exists)
            {
                di.Create();
            }
        }
        catch (PathTooLongException ex)
        {
            args.Aborted = true;

            // The warning is posted to the main form's thread with BeginInvoke and skipped when
            // there is no enabled main form; the callback runs either way.
            if (mainForm is { Enabled: true })
            {
                mainForm.BeginInvoke(
                    new Action(() => MessageBoxEx.ShowWarning(ex.Message)));
            }

            completedCallbackDelegate(this, args);
            return;
        }
        catch (Exception ex)
        {
            // Any other failure while preparing the folder is kept in LastException and reported
            // as a read-only path warning naming the last folder segment.
            LastException = ex;
            if (mainForm is { Enabled: true })
            {
                mainForm.BeginInvoke(new Action(() =>
                    MessageBoxEx.ShowWarning(string.Format(Zaldaren.Resources.Properties.Resources.ReadonlyPathX,
                        Path.GetFileName(folder)))));
            }

            completedCallbackDelegate(this, args);
            return;
        }

        try
        {
            // If validation succeeds, begin publishing.
            Publish(folder, args);
            UpdateActions(args.Actions, title, folder);

            args.SuccessDescription = string.IsNullOrWhiteSpace(title)
                ? StockResources.GetString("PublishSuccessNoTitle")
                : string.Format(Zaldaren.Resources.Properties.Resources.XPublishSuccess, title);
            args.ShowSuccess = true;
            args.ViewButtonText = Properties.Resources.ViewPublishedToWord;
            // A cancelled run leaves Success false and Cancelled true even though no exception
            // occurred.
            args.Success = !Cancelled;
            args.Cancelled = Cancelled;
        }
        catch (PathTooLongException ex)
        {
            args.Aborted = true;
            if (mainForm is { Enabled: true })
            {
                mainForm.BeginInvoke(new Action(() => MessageBoxEx.ShowWarning(ex.Message)));
            }
        }
        catch (Exception ex)
        {
            // Failures from publishing, including exceptions rethrown from the worker, are stored
            // rather than propagated; Success stays false from the reset above.
            LastException = ex;
        }
        finally
        {
            // Runs on every path of this try, so the caller is notified once whether publishing
            // succeeded, failed or was cancelled.
            completedCallbackDelegate(this, args);
        }
    }

    protected override void UpdateActions(IList<IPublishAction> actions, string title,  string folder)
    {
        base.UpdateActions(actions, title, folder);
        // Customize email subject & body
        var fileActions = actions?.OfType<IFilePublishAction>();
        // When actions is null or holds no file action, email actions keep the text set by the
        // base class.
        if (fileActions == null || !fileActions.Any())
        {
            return;
        }

        // Every email action gets the title in its subject and the Word-specific body.
        foreach (var ea in actions.OfType<EmailAction>())
        {
            ea.Subject = string.Format(
                StockResources.GetString("PublishEmailSubjectX"),
                title);

            ea.Body = Properties.Resources.PublishOpenXmlWordEmailBody;
        }
    }

    /// <summary>
    /// Gets the total slide count across all scenes.
    /// Used to determine how many steps to report progress back.
    /// </summary>
    /// <returns></returns>
    protected virtual int GetTotalSlideCount()
    {
        // Reads the project through ProjectFile.Current; for two scenes with 3 and 4 slides it
        // returns 7.
        return ProjectFile.Current.Project.Scenes.Sum(scene => scene.Slides.Count);
    }

    /// <summary>
    /// Publishes the project as Word documents into the specified folder.
    /// </summary>
    /// <param name="folderPath">The folder path to publish the content to.</param>
    /// <param name="args">The publish arguments; the published file paths are added to its files.</param>
    protected void Publish(string folderPath, PublishArgs args)
    {
        var files = args.Files;
        // The calling thread blocks on this event until the worker's finally block sets it, so
        // Publish returns only after all the work on the STA thread has ended.
        using var waitEvent = new AutoResetEvent(false);
        using var worker = new STABackgroundWorker("OpenXmlWord Publish");
        // The worker stores any exception here, and it is thrown again on the calling thread after
        // the wait.
        Exception workerException = null;
        worker.DoWork += (_, _) =>
        {
            UI.ShowProgress(true);
            UI.SetProgressPercent(0);
            try
            {
                var slideCount = GetTotalSlideCount();
                var progressIndex = 0;
                // One document without a language suffix is written when output is non-localized
                // or when the only requested language is the project's primary language.
                if (args.LanguageOutputType == LanguageOutputType.NonLocalized ||
                    (args.Languages is [var onlyLanguage] &&
                     Project.Languages.PrimaryLanguage.Equals(onlyLanguage)))
                {
                    var unicode = GetUniqueDocumentFilePath(folderPath, GetWordDocumentFileName());

                    PathHelper.ThrowIfPathIsTooLong(unicode);

                    using var docx = new OpenXmlWordDoc(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.OpenXmlWordTemplatePath);

                    PublishCore(docx, slideCount, ref progressIndex);
                    // Cancellation leaves the document unsaved and the files list unchanged.
                    if (Cancelled)
                    {
                        return;
                    }

                    docx.Save(unicode);
                    files.Add(unicode);
                    return;
                }
                else
                {
                    // A null language list becomes the primary language alone, which on this path
                    // still yields a language-suffixed file; an empty, non-null list publishes no
                    // document.
                    args.Languages ??= [Project.Languages.PrimaryLanguage];
                }

                // Progress spans all languages and progressIndex is shared through ref, so with 7
                // slides and 3 languages PublishCore counts toward 21 steps.
                slideCount *= args.Languages.Count;
                foreach (var language in args.Languages)
                {
                    var localePath = GetUniqueDocumentFilePath(folderPath, GetWordDocumentFileName(language));
                    PathHelper.ThrowIfPathIsTooLong(localePath);

                    // The publish setting is switched before PublishCore so the content is
                    // produced for this language.
                    Project.PublishSetting.Language = language;
                    Project.PublishSetting.LanguageOutputType = LanguageOutputType.SingleLanguageFolder;
                    UI.SetProgressLanguage(language);
                    using var docx = new OpenXmlWordDoc(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.OpenXmlWordTemplatePath);
                    PublishCore(docx, slideCount, ref progressIndex, language);
                    if (Cancelled)
                    {
                        // Returning skips the remaining languages; documents saved for earlier
                        // languages stay in files.
                        return;
                    }
                    
                    docx.Save(localePath);
                    files.Add(localePath);
                }
            }
            catch (Exception e)
            {
                workerException = e;
            }
            finally
            {
                UI.ShowProgress(false);
                // Setting the event in finally releases the waiting thread even when an exception
                // or cancellation ends the work early.
                waitEvent.Set();
            }
        };

        worker.RunWorkerAsync();
        waitEvent.WaitOne();
        if (workerException != null)
        {
            throw workerException;
        }
    }

    protected virtual void PublishFooter(OpenXmlWordDoc docx)
    {
        docx.WriteFooter(StockResources.GetString("WordDefaultFooter"));
    }

    /// <summary>
    /// The base implementation only writes the footer and leaves slideIndex unchanged; slideCount
    /// and language are available to overrides.
    /// </summary>
    protected virtual void PublishCore(OpenXmlWordDoc docx, int slideCount, ref int slideIndex,
        ILanguage language = null)
    {
        PublishFooter(docx);
    }

    /// <summary>
    /// Creates the given directory only when the user answers Yes; any other answer returns false
    /// and creates nothing.
    /// </summary>
    private bool PromptToCreateMissingDirectory(DirectoryInfo di)
    {
        var response = MessageBoxEx.ShowWarning(string.Format(Zaldaren.Resources.Properties.Resources.AskCreateFolder, di.FullName),
            MessageBoxButtons.YesNo);
        if (response == DialogResult.Yes)
        {
            di.Create();
            return true;
        }

        return false;
    }

   private string GetWordDocumentFileName(ILanguage language = null)
    {
        // A name that is empty or whitespace after cleaning becomes "_"; with a cleaned name
        // "Intro" and a language named "de" the result is "Intro_de.docx".
        var answer = FileHelper.MakeLegalFileName(ContentName);

        if (answer.Trim().Length == 0)
        {
            answer = "_";
        }

        if (language is not null)
        {
            answer = $"{answer}_{language.Name}";
        }

        return $"{answer}.docx";
    }

    private static string GetUniqueDocumentFilePath(string folderPath, string proposedFileName)
    {
        var proposedPath = Path.Combine(folderPath, proposedFileName);

        // If the proposed path isn't taken, we are good.
        if (!File.Exists(proposedPath))
        {
            return proposedPath;
        }

        // Proposed file name is already taken? See if we can delete the file that has this path.
        try
        {
            // An existing file of the same name is replaced by deleting it; only an IOException
            // leads to a numbered name, and other exceptions from File.Delete reach the caller.
            File.Delete(proposedPath);
        }
        catch (IOException)
        {
            // Nope, the file has an open handle so we cannot delete it right now.
            // Try appending (n) to the file name and see if we can find one that isn't in use.
            var fileNameWithoutExt = Path.GetFileNameWithoutExtension(proposedFileName);
            var ext = Path.GetExtension(proposedFileName);
            // The counter is pre-incremented, so numbering starts at 2: for a locked "Intro.docx"
            // it tries "Intro(2).docx", then "Intro(3).docx", until a name does not exist.
            uint i = 1;

            do
            {
                var nextFileName = $"{fileNameWithoutExt}({++i}){ext}";

                proposedPath = Path.Combine(folderPath, nextFileName);
            }
            while (File.Exists(proposedPath));
        }

        return proposedPath;
    }
}
