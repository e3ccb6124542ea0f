/*
 * Downloads a batch of team templates one at a time and reports combined progress and a final
 * result through events. The constructor queues the templates and sums their sizes; Start runs the
 * loop, which dequeues each template and asks teamSlides to download it with a shared cancellation
 * token. Per-template percentages are converted to a byte-weighted percentage of the whole batch.
 * Completed is raised exactly once per run with Succeeded, Failed or Canceled, and the label
 * properties read the loop's current template and count.
 */
using System;
using Zaldaren.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ContentLibrary.Resources.Properties;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

internal sealed class BatchDownloader : ITeamSlidesBatchDownloader
    {
        private readonly CancellationTokenSource cancellationTokenSource = new();
        private int completedDownloads;
        private ulong completedBytes;
        private ITeamTemplate? currentTemplate;
        private readonly Queue<ITeamTemplate> templateQueue;
        private readonly IProgress<int> downloadProgress;
        private readonly int totalDownloads;
        private readonly ulong totalBytes;
        private readonly ITeamSlides teamSlides;

        public BatchDownloader(ITeamSlides teamSlides, IEnumerable<ITeamTemplate> templatesToDownload)
        {
            this.teamSlides = teamSlides;
            var templates = templatesToDownload as ITeamTemplate[] ?? templatesToDownload.ToArray();

            totalDownloads = templates.Length;
            completedDownloads = 0;
            templateQueue = new Queue<ITeamTemplate>(templates);

            // Sums in ulong from a ulong seed, so the batch total uses the same type as
            // completedBytes.
            totalBytes = templates.Aggregate((ulong)0, (sum, teamTemplate) => sum + teamTemplate.FileSizeBytes);
            // Progress<int> posts NotifyProgressed to the synchronization context captured here,
            // so Progressed handlers may run on the constructing thread rather than the download
            // thread.
            downloadProgress = new Progress<int>(NotifyProgressed);
        }

        public event EventHandler<EventArgs<int>>? Progressed;
        public event EventHandler<EventArgs<DownloadResultStatus>>? Completed;
        public string MainLabelText => string.Format(Resources.Properties.Resources.DownloadingFormat, currentTemplate?.Name ?? string.Empty);
        /// <summary>
        /// Adding one shows the 1-based position of the template being downloaded, since
        /// completedDownloads counts only finished ones.
        /// </summary>
        public string CountLabelText => string.Format(Resources.Properties.Resources.DownloadingProjectXofYFormat, completedDownloads + 1, totalDownloads);
        public string CaptionText => totalDownloads > 1 ? Resources.Properties.Resources.DownloadingProjects : Resources.Properties.Resources.DownloadingProject;
        public bool ShowCountLabel => totalDownloads > 1;

        public void Dispose()
        {
            cancellationTokenSource.Dispose();
        }

        public void Start()
        {
            DownloadTemplatesAsync().ForceExceptionsToForeground();
        }

        public void Cancel()
        {
            cancellationTokenSource.Cancel();
        }

        private async Task DownloadTemplatesAsync()
        {
            try
            {
                // With an empty batch the loop is skipped and Succeeded is reported at once.
                while (templateQueue.Count > 0)
                {
                    currentTemplate = templateQueue.Dequeue();
                    // Local copies pin this iteration's template and byte offset for the lambda,
                    // because the fields change on later iterations.
                    var template = currentTemplate;
                    var bytesBeforeTemplate = completedBytes;
                    var templateProgress = new TemplateProgress(currentTemplatePercentComplete =>
                    {
                        var completeTemplateBytes = template.FileSizeBytes * (currentTemplatePercentComplete / 100.0f);
                        // Example: totalBytes 300, a finished 100-byte template, then a 200-byte
                        // template at 50%: 200 * 0.5 = 100, and round(100 * (100 + 100) / 300)
                        // reports 67.
                        var totalProgress = (int)Math.Round(100 * (((float)bytesBeforeTemplate + completeTemplateBytes) / totalBytes));
                        downloadProgress.Report(totalProgress);
                    });
                    // A false result ends the batch as Failed and leaves the remaining templates
                    // in the queue. Because of ConfigureAwait(false), Completed may be raised on a
                    // thread-pool thread.
                    if(! await teamSlides.DownloadTemplateAsync(currentTemplate.Id, templateProgress, cancellationTokenSource.Token).ConfigureAwait(false))
                    {
                        NotifyCompleted(DownloadResultStatus.Failed);
                        return;
                    }

                    completedBytes += currentTemplate.FileSizeBytes;
                    completedDownloads++;
                }
                NotifyCompleted(DownloadResultStatus.Succeeded);
            }
            catch (OperationCanceledException)
            {
                NotifyCompleted(DownloadResultStatus.Canceled);
            }
            catch (Exception exception)
            {
                Loggers.TeamSlides.LogCritical(exception, "BatchDownloader.DownloadTemplatesAsync exception during template download (TemplateId: {TemplateId}, CompletedDownloads: {CompletedDownloads}, TotalDownloads: {TotalDownloads}): {ExceptionMessage}", currentTemplate?.Id, completedDownloads, totalDownloads, exception.Message);
                NotifyCompleted(DownloadResultStatus.Failed);
            }
        }

        private void NotifyProgressed(int totalProgress)
        {
            OnProgressed(EventArgs.Create(totalProgress));
        }

        private void OnProgressed(EventArgs<int> eventArgs)
        {
            Progressed?.Invoke(this, eventArgs);
        }

        private void NotifyCompleted(DownloadResultStatus status)
        {
            OnCompleted(EventArgs.Create(status));
        }

        private void OnCompleted(EventArgs<DownloadResultStatus> eventArgs)
        {
            Completed?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Calls the delegate synchronously, so the per-template conversion runs where the download
        /// reports, and only the batch percentage goes through downloadProgress.
        /// </summary>
        private sealed class TemplateProgress : IProgress<int>
        {
            private readonly Action<int> report;

            public TemplateProgress(Action<int> report)
            {
                this.report = report;
            }

            public void Report(int value)
            {
                report(value);
            }
        }
    }
