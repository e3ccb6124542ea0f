using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.CloudManager;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf;

using Microsoft.VisualStudio.Threading;

using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.CloudManager;

/// <summary>
/// Gives cloud project files a chance to be made current right before Storyline reads them, and
/// interprets what the service had to do about it.
/// </summary>
internal sealed class CloudProjectOpener
{
    private const string CloudProjectsUnavailableMessage =
        "Library projects aren't available in this version of Storyline 360.";

    private const string CloudProjectsTurnedOffMessage =
        "Library projects aren't available right now. Check that they're turned on in Zaldaren 360 Labs, or try again later.";

    private const string LabsCheckTitle = "Library projects";

    private static readonly TimeSpan FirstSessionTimeout = TimeSpan.FromSeconds(30);

    // Short enough that a slow wait is shown, long enough that the common case shows nothing.
    private static readonly TimeSpan FirstSessionDialogDelay = TimeSpan.FromSeconds(1);

    private const string ProgressTitle = "Open cloud project";

    // How long checking the cloud for the latest version runs before its wait dialog appears.
    private static readonly TimeSpan PrepareDialogDelay = TimeSpan.FromSeconds(1);

    private readonly CloudProjectSync sync;
    private readonly CloudProjectTitleCache titleCache;
    private readonly ICloudProjectAvailability cloudProjectAvailability;
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly ILogger logger;
    private readonly HashSet<string> projectsToldAboutOfflineOpen = new(StringComparer.Ordinal);

    public CloudProjectOpener(
        CloudProjectSync sync,
        CloudProjectTitleCache titleCache,
        ICloudProjectAvailability cloudProjectAvailability,
        JoinableTaskFactory joinableTaskFactory,
        ILogger logger)
    {
        this.sync = sync;
        this.titleCache = titleCache;
        this.cloudProjectAvailability = cloudProjectAvailability;
        this.joinableTaskFactory = joinableTaskFactory;
        this.logger = logger.ForContext<CloudProjectOpener>();
    }

    /// <summary>
    /// Makes the cloud project's file current before Storyline loads it, and explains anything
    /// the service had to do about it.
    /// </summary>
    /// <remarks>
    /// Returns the go-ahead synchronously, so the caller only proceeds to load the file once it
    /// has been prepared.
    /// </remarks>
    public bool PrepareToOpen(string projectId, string filePath) =>
        joinableTaskFactory.Run(() => PrepareToOpenAsync(projectId, filePath));

    /// <summary>
    /// Returns where the signed-in account's copy of a cloud project lives on this computer.
    /// </summary>
    /// <returns>
    /// The project's file path, or <see langword="null"/> if no one is signed in or cloud
    /// projects aren't available.
    /// </returns>
    public string? GetProjectFilePathToOpen(string projectId)
    {
        // Only waits for the first session when no account is known yet; a cancelled wait stops
        // here without a message.
        if (string.IsNullOrEmpty(sync.CurrentUserId) && !WaitForFirstSession())
        {
            return null;
        }

        // Read again after the wait, because the wait may have signed someone in; still empty
        // means the session came without an account.
        var userId = sync.CurrentUserId;
        if (string.IsNullOrEmpty(userId))
        {
            logger.Information("Cloud project {ProjectId}: no one is signed in; not opening it", projectId);
            MessageBoxEx.ShowWarning("Sign in to Zaldaren 360 to open a cloud project.");
            return null;
        }

        // A null result means the wait was canceled and is treated like unavailable, but without a
        // warning since WaitForCloudProjects only warns when it finished with false.
        if (!WaitForCloudProjects()!.GetValueOrDefault())
        {
            return null;
        }

        return CloudProjectFileCache.GetProjectFilePath(userId, projectId);
    }

    private async Task<bool> PrepareToOpenAsync(string projectId, string filePath)
    {
        // Later steps show message boxes and wait dialogs that are owned by the main form, so the
        // rest runs on the main thread.
        await joinableTaskFactory.SwitchToMainThreadAsync();

        if (string.IsNullOrEmpty(sync.CurrentUserId) && !WaitForFirstSession())
        {
            return false;
        }

        // A file of another account than the signed-in one isn't opened.
        var currentUserId = sync.CurrentUserId;
        // An empty user ID skips this check, so a file is only refused when a known account
        // differs from the one in its path.
        if (!string.IsNullOrEmpty(currentUserId) && !CloudProjectFileCache.IsAccountsFile(filePath, currentUserId))
        {
            logger.Information(
                "Cloud project {ProjectId}: the file is another account's; not opening it",
                projectId);
            MessageBoxEx.ShowWarning(
                "This cloud project was opened with a different Zaldaren 360 account. " +
                "Sign in with that account to open it, or open it from the cloud with this account.");
            return false;
        }

        if (!WaitForCloudProjects()!.GetValueOrDefault())
        {
            return false;
        }

        CloudProjectOpenResult? result = null;

        try
        {
            // The dialog only appears once the check has run for PrepareDialogDelay, and
            // cancelling it surfaces as an OperationCanceledException handled below.
            joinableTaskFactory.RunWithProgress(async (progress, cancellationToken) =>
            {
                // Reports the download's percentage on the wait dialog.
                var percentProgress = new Progress<int>(percent => progress.Report(new ThreadedWaitDialogProgressData
                {
                    CurrentStep = percent,
                    IsCancelable = true,
                    TotalSteps = 100
                }));

                result = await sync.CallServiceAsync(
                    (service, token) => service.OpenProjectAsync(projectId, percentProgress, token),
                    cancellationToken).ConfigureAwait(false);
            },
            parentWindow: MainFormBase.Current?.Handle ?? IntPtr.Zero,
            title: ProgressTitle,
            message: "Checking the cloud for the latest version…",
            delayToShowDialog: PrepareDialogDelay);
        }
        catch (OperationCanceledException)
        {
            // The user canceled; nothing to report.
            return false;
        }
        catch (Exception ex)
        {
            // Project ID and path travel with the reported exception so the failure report names
            // the file involved.
            ex.Data["ProjectId"] = projectId;
            ex.Data["FilePath"] = filePath;
            ExceptionReporting.ReportException(DatadogTelemetry.ForDatadog(logger), ex, "Opening cloud project {ProjectId} failed", projectId);
            MessageBoxEx.ShowWarning(
                "Storyline couldn't open this cloud project. Check your internet connection, then try again. See logs for details.");
            return false;
        }

        logger.Information(
            "Cloud project {ProjectId}: prepared for opening - {OpenOutcome}",
            projectId,
            result!.Outcome);

        // Only a result prepared for the file that was asked for is acted on.
        if (!IsFileToOpen(result!, filePath))
        {
            logger.Warning(
                "Cloud project {ProjectId}: the service prepared {PreparedFilePath}, not {FilePath}; not opening it",
                projectId,
                result!.FilePath,
                filePath);
            return false;
        }

        // Preserved copies of the project's file are only reported to, and acknowledged for, the
        // account that opened it.
        var accountMatches = sync.IsSignedInAs(result!.UserId);
        if (result!.PreservedCopyPaths is { Count: > 0 } preservedCopyPaths && accountMatches)
        {
            MessageBoxEx.ShowWarning(preservedCopyPaths.Count == 1
                ? $"Storyline couldn't tell whether the copy of this project on this computer had changes that weren't saved to the cloud, so it kept it here:\n\n{preservedCopyPaths[0]}"
                : $"Storyline couldn't tell whether copies of this project on this computer had changes that weren't saved to the cloud, so it kept them here:\n\n{string.Join("\n", preservedCopyPaths)}");

            foreach (var preservedCopyPath in preservedCopyPaths)
            {
                sync.AcknowledgePreservedCopy(result!.FilePath!, preservedCopyPath);
            }
        }

        // Checked before ShowOutcome so an account change during the open shows only the account
        // warning, not the outcome's own message too.
        if (IsOpeningOutcome(result!.Outcome) && !accountMatches)
        {
            ShowAccountChangedWarning(projectId);
            return false;
        }

        ShowOutcome(projectId, result);

        // Outcomes that don't open the file have shown their message already and stop here.
        if (!IsOpeningOutcome(result!.Outcome))
        {
            return false;
        }

        // Checked again after ShowOutcome because the modal message box lets the user sign in with
        // another account while it's open.
        if (!sync.IsSignedInAs(result.UserId))
        {
            ShowAccountChangedWarning(projectId);
            return false;
        }

        // Remembered so the offline notice is shown only once per account and project.
        if (result.Outcome == CloudProjectOpenOutcome.OfflineLocalCopy)
        {
            projectsToldAboutOfflineOpen.Add(OfflineNoticeKey(result.UserId, projectId));
        }

        // The service may have replaced the file, so its recorded title is read again before
        // Storyline loads it.
        titleCache.ReloadRecordedTitle(filePath);
        return true;
    }

    /// <summary>
    /// UnavailableLocalCopy still opens the local copy, only warning that it won't sync; every
    /// outcome not listed here stops the open.
    /// </summary>
    internal static bool IsOpeningOutcome(CloudProjectOpenOutcome outcome) =>
        outcome is CloudProjectOpenOutcome.UpToDate
            or CloudProjectOpenOutcome.Rebuilt
            or CloudProjectOpenOutcome.LocalAhead
            or CloudProjectOpenOutcome.OfflineLocalCopy
            or CloudProjectOpenOutcome.UnavailableLocalCopy;

    /// <summary>
    /// Whether a finished open can still be the file named, and so still answered for.
    /// </summary>
    /// <remarks>
    /// A result without a file path, or one for this exact file, is accepted.
    /// </remarks>
    private static bool IsFileToOpen(CloudProjectOpenResult result, string filePath) =>
        string.IsNullOrEmpty(result.FilePath) || PathHelper.PathsEqual(result.FilePath, filePath);

    /// <summary>
    /// Waits for the first cloud session, showing the wait on a dialog if it takes a moment so
    /// the window isn't left looking stuck.
    /// </summary>
    /// <remarks>
    /// Returns <see langword="false"/> rather than throwing when the wait is canceled. The
    /// caller has to stop there.
    /// </remarks>
    private bool WaitForFirstSession()
    {
        try
        {
            joinableTaskFactory.Run(
                cancellationToken => sync.WaitForFirstSessionAsync(FirstSessionTimeout, cancellationToken),
                parentWindow: MainFormBase.Current?.Handle ?? IntPtr.Zero,
                title: ProgressTitle,
                message: "Waiting for Zaldaren 360 sign-in…",
                delayToShowDialog: FirstSessionDialogDelay);
            return true;
        }
        catch (OperationCanceledException)
        {
            return false;
        }
    }

    /// <summary>
    /// Waits to learn whether this account can use cloud projects at all.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if cloud projects are available, <see langword="false"/> if
    /// they're not - a warning says so, naming whether the account's Labs setting turned them
    /// off for now or the build is simply older than the feature - or <see langword="null"/> if
    /// the wait was canceled.
    /// </returns>
    internal bool? WaitForCloudProjects()
    {
        bool availableOrNull;

        try
        {
            availableOrNull = joinableTaskFactory.Run(
                (_, cancellationToken) => sync.WaitForCloudProjectsAsync(FirstSessionTimeout, cancellationToken),
                parentWindow: MainFormBase.Current?.Handle ?? IntPtr.Zero,
                title: LabsCheckTitle,
                message: "Checking your Zaldaren 360 Labs features…",
                delayToShowDialog: FirstSessionDialogDelay);
        }
        catch (OperationCanceledException)
        {
            return null;
        }

        if (!availableOrNull)
        {
            logger.Information("Cloud projects aren't available once the account's Labs setting was decided");
            MessageBoxEx.ShowWarning(
                cloudProjectAvailability.IsPossible
                    ? CloudProjectsTurnedOffMessage
                    : CloudProjectsUnavailableMessage);
        }
        return availableOrNull;
    }

    /// <summary>
    /// With user "u1" and project "p7" the key is "u1/p7", so the same project under two accounts
    /// gets two separate notices.
    /// </summary>
    private static string OfflineNoticeKey(string userId, string projectId) => userId + "/" + projectId;

    private void ShowAccountChangedWarning(string projectId)
    {
        logger.Information(
            "Cloud project {ProjectId}: the signed-in account changed while opening; abandoned",
            projectId);
        MessageBoxEx.ShowWarning(
            "You signed in with a different Zaldaren 360 account while the project was opening, so it wasn't opened. Open it again with the account you want to use.");
    }

    // An unknown outcome is logged and shows nothing.
    private void ShowOutcome(string projectId, CloudProjectOpenResult result)
    {
        switch (result.Outcome)
        {
            case CloudProjectOpenOutcome.UpToDate:
            case CloudProjectOpenOutcome.Rebuilt:
                // Successful opens stay silent.
                break;

            case CloudProjectOpenOutcome.LocalAhead:
                if (result.IsCloudVersionNewer)
                {
                    MessageBoxEx.ShowWarning(
                        "This computer has changes to this project that haven't uploaded yet, and a newer version was saved from another device since. When your changes upload, they'll replace that version - it's kept in the cloud's history.");
                }
                break;

            case CloudProjectOpenOutcome.OfflineLocalCopy:
                // The key uses the result's user ID rather than the currently signed-in one,
                // matching how PrepareToOpenAsync records it.
                if (!projectsToldAboutOfflineOpen.Contains(OfflineNoticeKey(result.UserId!, projectId)))
                {
                    MessageBoxEx.Show(
                        "Storyline couldn't reach the cloud, so it's opening the copy of this project on this computer. It may not include changes saved from other devices. Your changes will upload once you're back online.");
                }
                break;

            case CloudProjectOpenOutcome.AccountChanged:
                ShowAccountChangedWarning(projectId);
                break;

            default:
                if (GetOutcomeWarning(result.Outcome) is not { } warning)
                {
                    logger.Warning(
                        "Cloud project {ProjectId}: unknown open outcome {OpenOutcome}; not opening it",
                        projectId,
                        result.Outcome);
                    break;
                }

                MessageBoxEx.ShowWarning(warning);
                break;
        }
    }

    // The warning shown for each remaining outcome, or null for an unknown one.
    private static string? GetOutcomeWarning(CloudProjectOpenOutcome outcome) => outcome switch
    {
        CloudProjectOpenOutcome.UnavailableLocalCopy =>
            "This project is no longer available in the cloud - it may have been deleted, or your account may no longer have access. Storyline is opening the copy on this computer, but changes to it won't sync.",
        CloudProjectOpenOutcome.Unreachable =>
            "Storyline couldn't reach the cloud to open this project. Check your internet connection, then try again.",
        CloudProjectOpenOutcome.Unavailable =>
            "This cloud project doesn't exist, or your Zaldaren 360 account doesn't have access to it.",
        CloudProjectOpenOutcome.NotSignedIn => "Sign in to Zaldaren 360 to open a cloud project.",
        CloudProjectOpenOutcome.NotEnoughDiskSpace =>
            "There isn't enough free disk space to open this cloud project. Free up some space, then try again.",
        CloudProjectOpenOutcome.UpdateFailed =>
            "Storyline couldn't update the copy of this project on this computer with the latest version from the cloud. Close anything else that might be using it, then try again. See logs for details.",
        CloudProjectOpenOutcome.NeedsNewerVersion =>
            "This cloud project was saved with a newer version of Storyline. Update Storyline to open it. Any changes on this computer that haven't uploaded yet are kept.",
        CloudProjectOpenOutcome.AlreadyOpen =>
            "This cloud project is already open in Storyline. Switch to that window instead of opening it again.",
        _ => null
    };
}
