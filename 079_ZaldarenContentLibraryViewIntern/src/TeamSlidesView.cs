/*
 * Runs the team slides selection dialog for two flows: starting a new project from a team
 * template, or inserting team slides. Each public method builds a view model through the injector
 * and shows a modal form from the form factory. On OK, it passes the chosen slides to
 * DownloadAsync. DownloadAsync checks every distinct template behind the selection at the same
 * time, and only opens a batch download dialog through DownloadPackages when some are missing. A
 * dialog that is not confirmed, or a download that does not finish with OK, yields null or an
 * empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Model;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using TeamTemplate = Zaldaren.ContentLibrary.ViewModel.TeamSlides.ITeamTemplate;

namespace Zaldaren.ContentLibrary.View.Internal
{
    using Resources.Properties;

    internal sealed class TeamSlidesView : View
    {
        private readonly ITeamSlidesFormFactory teamSlidesFormFactory;
        private readonly IDependencyInjector dependencyInjector;

        public TeamSlidesView(IMetroColorTable metroColorTable, IMessageBox messageBox,
            IBuildConfiguration buildConfiguration, ITeamSlidesFormFactory teamSlidesFormFactory,
            IDependencyInjector dependencyInjector) : base(metroColorTable, messageBox, buildConfiguration)
        {
            this.teamSlidesFormFactory = teamSlidesFormFactory;
            this.dependencyInjector = dependencyInjector;
        }

        /// <summary>
        /// Returns the one team template that the downloaded slides belong to. Returns null when
        /// the dialog is not confirmed or DownloadAsync returns nothing.
        /// </summary>
        public async Task<TeamTemplate?> CreateProjectFromTeamTemplateAsync(IWin32Window owner,
            ITeamSlides teamSlides, ConnectionStatus connectionStatus, ITeamSlidesManifest teamSlidesManifest)
        {
            using (var viewModel = dependencyInjector.CreateForNewProject(teamSlidesManifest, connectionStatus))
            {
                using (var view = teamSlidesFormFactory.Create(viewModel))
                {
                    if (view.ShowDialog(owner) == DialogResult.OK)
                    {
                        // The await sits inside both using blocks, so the view model and the form
                        // stay alive until the download step finishes. ConfigureAwait(true)
                        // resumes on the UI thread, where they are disposed.
                        var downloadedItems =
                            await DownloadAsync(owner, teamSlides, teamSlidesManifest, viewModel.SelectedSlides)
                                .ConfigureAwait(true);

                        // Example: slides from templates A, A resolve to A. Slides from A, A, B
                        // reduce to A, B, and SingleOrDefault then throws
                        // InvalidOperationException.
                        var teamTemplates = downloadedItems.Select(teamSlide =>
                            teamSlidesManifest.GetTemplate(teamSlide.Id))
                            .Distinct();

                        return teamTemplates.SingleOrDefault();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same dialog flow as CreateProjectFromTeamTemplateAsync, but returns the selected slides
        /// themselves once their templates are present.
        /// </summary>
        public async Task<IEnumerable<ITeamSlide>> InsertTeamSlidesAsync(IWin32Window owner, ITeamSlides teamSlides,
            ConnectionStatus connectionStatus, ITeamSlidesManifest teamSlidesManifest)
        {
            using (var viewModel = dependencyInjector.CreateForInsertSlides(teamSlidesManifest, connectionStatus))
            {
                using (var view = teamSlidesFormFactory.Create(viewModel))
                {
                    if (view.ShowDialog(owner) == DialogResult.OK)
                    {
                        return await DownloadAsync(owner, teamSlides, teamSlidesManifest, viewModel.SelectedSlides)
                            .ConfigureAwait(true);
                    }
                }
            }

            return [];
        }

        private async Task<IEnumerable<ITeamSlide>> DownloadAsync(IWin32Window owner, ITeamSlides teamSlides,
            ITeamSlidesManifest teamSlidesManifest, IEnumerable<ITeamSlide> selectedTeamSlides)
        {
            // Materialises the selection once, so it is enumerated a single time for the template
            // lookup and the same array is returned.
            var teamSlidesArray = selectedTeamSlides as ITeamSlide[] ?? selectedTeamSlides.ToArray();

            var teamTemplates = teamSlidesArray.Select(teamSlide => teamSlidesManifest.GetTemplate(teamSlide.Id))
                .Distinct();

            // ToList forces each download check to start exactly once, before any is awaited, so
            // they run concurrently. A lazy Select would start fresh tasks on the All and Where
            // passes below, and .Result would block on those unawaited tasks.
            var tuples = teamTemplates.Select(teamTemplate =>
                    Tuple.Create(teamTemplate, teamSlides.IsTemplateDownloadedAsync(teamTemplate.Id)))
                .ToList();

            await Task.WhenAll(tuples.Select(tuple => tuple.Item2))
                .ConfigureAwait(true);

            // Result does not block here because WhenAll has completed every task. A faulted check
            // would already have thrown at the await.
            if (tuples.All(tuple => tuple.Item2.Result))
            {
                return teamSlidesArray;
            }

            // Left lazy: it is enumerated by whatever the injector's Create does with it.
            var notDownloadedTemplates = tuples.Where(tuple => !tuple.Item2.Result)
                .Select(tuple => tuple.Item1);

            // A failed or cancelled download discards the whole selection, not just the slides of
            // the missing templates.
            if (!DownloadPackages(owner, teamSlides, notDownloadedTemplates))
            {
                return Enumerable.Empty<ITeamSlide>();
            }

            return teamSlidesArray;
        }

        /// <summary>
        /// Shows the batch download dialog and returns true only for OK. DialogResult.No is treated
        /// as a failure and reported in a message box. Any other result, such as Cancel, returns
        /// false silently.
        /// </summary>
        private bool DownloadPackages(IWin32Window owner, ITeamSlides teamSlides,
            IEnumerable<ITeamTemplate> teamTemplates)
        {
            using (var batchDownloader = dependencyInjector.Create(teamSlides, teamTemplates))
            {
                using (var view = teamSlidesFormFactory.Create(batchDownloader))
                {
                    var dialogResult = view.ShowDialog(owner);

                    if (dialogResult == DialogResult.No)
                    {
                        messageBox.Show(owner, Resources.ProjectDownloadFailure, Resources.DownloadFailed,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    return dialogResult == DialogResult.OK;
                }
            }
        }
    }
}
