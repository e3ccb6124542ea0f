/*
 * Publishes the whole project, the selected scene or the selected slides as team slides. Each
 * public method pairs a packager function with the matching slide metadata and passes both to
 * ExecuteAsync. ExecuteAsync shows a progress dialog without awaiting it and then runs
 * PublishAsync. PublishAsync builds a package file, then creates a new team project or replaces an
 * existing template, depending on the runtime type of the add result. Progress is split into three
 * ranges that map into one 0–100 value with a status message.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Model;

namespace ElbeLia.TeamSlides
{
    internal sealed class PublishTeamSlidesOperation : IPublishTeamSlidesOperation
    {
        private readonly IWin32Window owner;
        private readonly IAddTeamSlidesResult addTeamSlidesResult;
        private readonly string templateSourceId;
        private readonly IIncludedSlideMetadataProvider includedSlideMetadataProvider;
        private readonly ITeamSlidesPackager teamSlidesPackager;
        private readonly ITeamSlidesPublisher teamSlidesPublisher;
        /// <summary>
        /// The factory receives both the progress sink and the cancellation source, which lets the
        /// dialog display reports and request cancellation.
        /// </summary>
        private readonly DelegateFactories.ProgressDialog<Tuple<int, string>> progressDialogFactory;

        public PublishTeamSlidesOperation(IWin32Window owner,
            IAddTeamSlidesResult addTeamSlidesResult,
            string templateSourceId,
            IIncludedSlideMetadataProvider includedSlideMetadataProvider,
            ITeamSlidesPackager teamSlidesPackager,
            ITeamSlidesPublisher teamSlidesPublisher,
            DelegateFactories.ProgressDialog<Tuple<int, string>> progressDialogFactory)
        {
            this.owner = owner;
            this.addTeamSlidesResult = addTeamSlidesResult;
            this.templateSourceId = templateSourceId;
            this.includedSlideMetadataProvider = includedSlideMetadataProvider;
            this.teamSlidesPackager = teamSlidesPackager;
            this.teamSlidesPublisher = teamSlidesPublisher;
            this.progressDialogFactory = progressDialogFactory;
        }

        public Task PublishEntireProjectAsync()
        {
            return ExecuteAsync(teamSlidesPackager.PackageEntireProjectAsync, includedSlideMetadataProvider.GetEntireProject());
        }

        public Task PublishSelectedSceneAsync() 
        {
            return ExecuteAsync(teamSlidesPackager.PackageSelectedSceneAsync, includedSlideMetadataProvider.GetSelectedScene());    
        }
        
        public Task PublishSelectedSlidesAsync() 
        {
            return ExecuteAsync(teamSlidesPackager.PackageSelectedSlidesAsync, includedSlideMetadataProvider.GetSelectedSlides());    
        }

        private async Task ExecuteAsync(Func<IProgress<double>, IProgress<double>, CancellationToken, Task<string>> packageFunc, IEnumerable<ISlideMetadata> includedSlideMetadata) 
        {
            Loggers.TeamSlides.LogEnter();

            // Progress<T> captures the synchronization context at construction, so reports raised
            // from the ConfigureAwait(false) continuations below are posted back to that context.
            var progress = new Progress<Tuple<int, string>>();

            // Both using declarations dispose at the end of ExecuteAsync, including when
            // PublishAsync throws.
            using var cancellationTokenSource = new CancellationTokenSource();

            using var progressDialog = progressDialogFactory(progress, cancellationTokenSource);

            // The dialog call is not awaited; execution goes straight on to publishing while the
            // dialog is shown.
            progressDialog.ShowDialogAsyncAndForget(owner);

            await PublishAsync(packageFunc, includedSlideMetadata, progress, cancellationTokenSource).ConfigureAwait(true);

            Loggers.TeamSlides.LogExit();
        }

        private async Task PublishAsync(Func<IProgress<double>, 
            IProgress<double>, 
            CancellationToken, Task<string>> packageFunc, 
            IEnumerable<ISlideMetadata> includedSlideMetadata,
            IProgress<Tuple<int, string>> progress,
            CancellationTokenSource cancellationTokenSource) 
        {
            var createNewResult = addTeamSlidesResult as CreateNewTeamSlidesResult;
            var replaceExistingResult = addTeamSlidesResult as ReplaceExistingTeamSlidesResult;

            var progressSegments = CreateProgressSegments(progress);

            // Item1 and Item2 become the packager's two progress sinks (0–25 and 26–50); Item3 is
            // kept for the publisher's upload (51–100).
            var packagePath = await packageFunc(progressSegments.Item1, 
                progressSegments.Item2, 
                cancellationTokenSource.Token).ConfigureAwait(false);

            if (createNewResult != null)
            {
                await teamSlidesPublisher.CreateNewAsync(templateSourceId,
                    createNewResult.ProjectName,
                    createNewResult.Folder,
                    includedSlideMetadata,
                    packagePath,
                    progressSegments.Item3,
                    cancellationTokenSource.Token).ConfigureAwait(false);
                // Returning here keeps a create result from also reaching the replace branch.
                return;
            }

            if (replaceExistingResult != null)
            await teamSlidesPublisher.ReplaceExistingAsync(templateSourceId,
                replaceExistingResult.Template,
                includedSlideMetadata,
                packagePath,
                progressSegments.Item3,
                cancellationTokenSource.Token).ConfigureAwait(false);
        }

        /// <summary>
        /// Each sink expects a fraction from 0 to 1 and maps it into its own range: 0–25 for
        /// preparing, 26–50 for packaging, 51–100 for uploading.
        /// </summary>
        private static Tuple<IProgress<double>, IProgress<double>, IProgress<double>> CreateProgressSegments(IProgress<Tuple<int, string>> progress) 
        {
            var startProgress = new Progress<double>(value => 
            {
                progress.Report(Tuple.Create(GetConstrainedProgress(value, 0, 25),
                    Properties.Resources.PreparingYourNewTeamSlides));
            });

            var packageProgress = new Progress<double>(value => 
            {
                progress.Report(Tuple.Create(GetConstrainedProgress(value, 26, 50),
                    Properties.Resources.PackagingYourNewTeamSlides));
            });

            var uploadProgress = new Progress<double>(value => 
            {
                progress.Report(Tuple.Create(GetConstrainedProgress(value, 51, 100),
                    Properties.Resources.UploadingYourNewTeamSlides));
            });

            return Tuple.Create<IProgress<double>, IProgress<double>, IProgress<double>>(startProgress,
                packageProgress,
                uploadProgress);
        }

        private static int GetConstrainedProgress(double progress, int lowerBound, int upperBound) 
        {
            // Linear mapping into the range, with the bounds passed to MathEx.Constrain; for
            // example, 0.5 in 26–50 gives 26 + 24 × 0.5 = 38, and 0.3 in 0–25 gives 7.5, which the
            // int cast truncates to 7.
            return (int)MathEx.Constrain(lowerBound + (upperBound - lowerBound) * progress, lowerBound, upperBound);
        }
    }
}
