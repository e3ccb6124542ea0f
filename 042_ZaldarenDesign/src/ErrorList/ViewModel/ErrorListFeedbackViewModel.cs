/*
 * Collects free-text feedback and an optional image for the error list, uploads the image, sends
 * the feedback as an analytics event and shows a toast with the outcome. The constructor binds the
 * browse-or-clear, disclaimer and submit commands to private handlers. An attached file is
 * accepted only if it loads as an image, and its existence is checked again each time it is read.
 * Submission needs a current project id and either non-blank text or an existing file. The work
 * runs in the background through JoinableTaskFactory, while the window passed as the parameter
 * closes at once.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Toast;
using Zaldaren.Wpf;

using Microsoft.VisualStudio.Threading;
using Microsoft.Win32;

using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows;
using Window = System.Windows.Window;
using System.Windows.Input;

namespace Zaldaren.Design.ErrorList.ViewModel;

public sealed class ErrorListFeedbackViewModel : NotifyPropertyChangedSource, IErrorListFeedbackViewModel
{
    private const string DisclaimerUrl = "https://www.vendor.example/360-terms-of-service/#h-3-customer-content-and-intellectual-property-rights";

    private readonly ILiftFileUploader fileUploader;
    private readonly IToasterService toasterService;
    private readonly JoinableTaskFactory jtf;
    private readonly IStandardAnalytics standardAnalytics;
    private readonly IErrorReporter errorReporter;
    /// <summary>
    /// This field backs AttachedFile; HasAttachedFile and AttachedFileName are computed from it.
    /// </summary>
    private string? attachedFile;

    public ICommand BrowseOrClearCommand { get; }

    public ICommand DisclaimerCommand { get; }

    public ICommand SubmitCommand { get; }

    public string? FeedbackText { get; set; }

    public string? AttachedFile
    {
        get => this.attachedFile;
        set
        {
            if (this.attachedFile == value)
                return;

            this.attachedFile = value;
            // The derived properties are announced here because they have no setters that could
            // raise notifications of their own.
            this.NotifyPropertiesChanged(nameof(this.HasAttachedFile), nameof(this.AttachedFileName));
        }
    }

    /// <summary>
    /// The check runs on every read, so a file deleted after it was attached makes this false and
    /// the name empty, even though the path is still stored.
    /// </summary>
    public bool HasAttachedFile => !string.IsNullOrEmpty(this.AttachedFile) && File.Exists(this.AttachedFile);

    public string AttachedFileName => this.HasAttachedFile ? Path.GetFileName(this.AttachedFile!) : string.Empty;

    public ErrorListFeedbackViewModel(ILiftFileUploader fileUploader, IToasterService toasterService, JoinableTaskFactory jtf, IStandardAnalytics standardAnalytics, IErrorReporter errorReporter)
    {
        this.fileUploader = fileUploader;
        this.toasterService = toasterService;
        this.jtf = jtf;
        this.standardAnalytics = standardAnalytics;
        this.errorReporter = errorReporter;

        this.BrowseOrClearCommand = new Command(this.BrowseOrClear);
        this.DisclaimerCommand = new Command(this.ShowDisclaimer);
        this.SubmitCommand = new Command(this.SubmitFeedback);
    }

    private void BrowseOrClear()
    {
        // This tests only for a stored path, not HasAttachedFile, so a stored path whose file has
        // gone is still cleared instead of opening the dialog.
        if (!string.IsNullOrEmpty(this.AttachedFile))
        {
            this.AttachedFile = null;
            return;
        }

        this.BrowseForFile();
    }

    private void BrowseForFile()
    {
        var openFileDialog = new OpenFileDialog
        {
            Title = Properties.Resources.ErrorListFeedbackBrowseTitle,
            Filter = Properties.Resources.ErrorListFeedbackBrowseFilter,
            Multiselect = false
        };

        // ShowDialog returns a nullable bool; only an explicit true attaches a file.
        if (openFileDialog.ShowDialog() == true)
            this.TryAttachFile(openFileDialog.FileName);
    }

    public void TryAttachFile(string filePath)
    {
        // Do a quick validation that the file is readable and is an image.
        try
        {
            // Image.FromFile throws for files that are unreadable or not images, and AttachedFile
            // then keeps its previous value; the image is disposed at once and only the path is
            // kept.
            using var image = Image.FromFile(filePath);
            this.AttachedFile = filePath;
        }
        catch (Exception ex)
        {
            // Ignore invalid/corrupt files, log silently for diagnostics.
            this.errorReporter.SendSilentlyAsync(ex).Forget();
        }
    }

    private void ShowDisclaimer()
    {
        CommonUtils.OpenLink(DisclaimerUrl);
    }

    public void SubmitFeedback(object? parameter)
    {
        // Trimming makes text that is only whitespace count as empty.
        string feedbackText = this.FeedbackText?.Trim() ?? string.Empty;
        // The id is empty when there is no current project or it is not IIdentifiable, and an
        // empty id blocks submission.
        string projectId = (ProjectProvider.Current as IIdentifiable)?.Guid.ToString() ?? string.Empty;
        // The path is captured here, so later changes to AttachedFile do not affect this
        // submission.
        string attachedFile = !string.IsNullOrEmpty(this.AttachedFile) && File.Exists(this.AttachedFile)
            ? this.AttachedFile
            : string.Empty;

        // For example, with a project but text of only spaces and no file, nothing is sent, though
        // the window still closes.
        if (!string.IsNullOrWhiteSpace(projectId) && (!string.IsNullOrWhiteSpace(feedbackText) || !string.IsNullOrEmpty(attachedFile)))
        {
            // The task is discarded with Forget, so failures are handled inside the lambda.
            this.jtf.RunAsync(async () =>
             {
                 bool hasFeedback = true;
                 string toastMessage = string.Empty;

                 try
                 {
                     string imageUrl = string.Empty;

                     if (!string.IsNullOrEmpty(attachedFile))
                     {
                         try
                         {
                             // Progress reports are discarded and the upload cannot be cancelled.
                             imageUrl = await this.fileUploader.UploadFileAsync(attachedFile, new Progress<int>(static _ => { }), CancellationToken.None).ConfigureAwait(false);
                         }
                         catch (Exception ex)
                         {
                             imageUrl = string.Empty;
                             // A failed upload marks the submission as failed; the toast message
                             // depends on whether text was also given.
                             hasFeedback = false;
                             if (!string.IsNullOrWhiteSpace(feedbackText))
                                 toastMessage = Properties.Resources.ErrorListFeedbackWithImageFailedToastMessage;
                             else
                                 toastMessage = Properties.Resources.ErrorListFeedbackFailedToastMessage;
                             await this.errorReporter.SendSilentlyAsync(ex).ConfigureAwait(true);
                         }
                     }

                     // After a failed upload the text is still tracked, with an empty imageUrl,
                     // and an image-only submission sends nothing.
                     if (hasFeedback || !string.IsNullOrWhiteSpace(feedbackText))
                     {
                         this.standardAnalytics.Track("Layout Issue Finder Feedback", new Dictionary<string, object>
                         {
                             { "project_id", projectId },
                             { "feedbackText", feedbackText },
                             { "imageUrl", imageUrl }
                         });
                     }
                 }
                 catch (Exception ex)
                 {
                     // This outer catch covers failures in tracking, using the general failure
                     // message.
                     hasFeedback = false;
                     toastMessage = Properties.Resources.ErrorListFeedbackFailedToastMessage;
                     await this.errorReporter.SendSilentlyAsync(ex).ConfigureAwait(true);
                 }

                 // The current project is read again after the awaits; success sets the flag to
                 // false and failure sets it to true.
                 var project = ProjectProvider.Current;
                 if (project != null)
                     project.CanCollectLayoutIssueFinderFeedback = !hasFeedback;

                 // Toast success/failure.
                 if (hasFeedback)
                     this.toasterService.Pop(ToastType.Success, Properties.Resources.ErrorListFeedbackSuccessToastMessage, 5000);
                 else
                     this.toasterService.Pop(ToastType.Error, toastMessage, 5000);
             }).Forget();
        }

        // The window closes whether or not anything was submitted, without waiting for the
        // background work.
        if (parameter is Window window)
            window.Close();
    }
}
