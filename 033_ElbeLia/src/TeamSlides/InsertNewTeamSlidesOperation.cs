/*
 * Inserts slides picked from the team slides library into the open project. ExecuteAsync first
 * synchronizes through the base class's SynchronizeAsync, which yields a connection status and a
 * manifest, and stops when the manifest is null. It then lets the user pick slides through the
 * view and stops when the pick is empty. Otherwise it hands insertion to the slide inserter, whose
 * callback builds importers from the manifest and the picked slides. The analytics event is sent
 * only after insertion has been awaited.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.View;
using Zaldaren.Diagnostics;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;
using Zaldaren;
using Zaldaren.Design;

namespace ElbeLia.TeamSlides
{
    internal sealed class InsertNewTeamSlidesOperation : TeamSlidesOperation
    {
        private readonly ITeamSlides teamSlides;
        private readonly IView view;
        private readonly ITeamSlidesImporterFactory teamSlidesImporterFactory;
        private readonly ISlideInserter slideInserter;
        private readonly int currentView;
        private readonly ILegacyAnalytics analytics;
        public InsertNewTeamSlidesOperation(IWin32Window owner, IMessageBox messageBox, IConnection connection, IInProductContent inProductContent, ITeamSlidesSynchronizer teamSlidesSynchronizer, IWaitCursor waitCursor, ITeamSlides teamSlides, IView view, ITeamSlidesImporterFactory teamSlidesImporterFactory, ISlideInserter slideInserter, int currentView, ILegacyAnalytics analytics) : base(owner, messageBox, connection, inProductContent, teamSlidesSynchronizer, waitCursor)
        {
            this.teamSlides = teamSlides;
            this.view = view;
            this.teamSlidesImporterFactory = teamSlidesImporterFactory;
            this.slideInserter = slideInserter;
            this.currentView = currentView;
            this.analytics = analytics;
        }

        public async Task ExecuteAsync()
        {
            Loggers.TeamSlides.LogEnter();

            // ConfigureAwait(true) resumes on the captured context, so the view call below, which
            // takes the owner window, runs where the operation started (the UI thread when called
            // from one).
            var (connectionStatus, teamSlidesManifest) = await SynchronizeAsync().ConfigureAwait(true);

            if (teamSlidesManifest == null)
            {
                Loggers.TeamSlides.LogWarning($"[InsertNewTeamSlidesOperation].[ExecuteAsync] Encountered null team slides manifest after synchronization with connection status {{ConnectionStatus}}", connectionStatus);
                Loggers.TeamSlides.LogExit();
                return;
            }                

            // ToList reads the view's result once, so Any and the importer factory's grouping work
            // on the same materialized list.
            var teamSlidesToInsert = (await view.InsertTeamSlidesAsync(owner, teamSlides, connectionStatus, teamSlidesManifest).ConfigureAwait(true)).ToList();
            if (!teamSlidesToInsert.Any())
            {
                Loggers.TeamSlides.LogInformation("[InsertNewTeamSlidesOperation].[ExecuteAsync] no team slides selected for insertion");
                Loggers.TeamSlides.LogExit();
                return;
            }

            // The inserter invokes this lambda with its own import transaction.
            // Enumerable.Empty<ISlide> is passed as a method group, so the second argument is a
            // function that returns no slides.
            await slideInserter.InsertSlidesAsync(importTransaction => teamSlidesImporterFactory.CreateAsync(importTransaction, teamSlidesManifest, teamSlidesToInsert),
                Enumerable.Empty<ISlide>, ResultsInteractionSource.TeamSlides, currentView).ConfigureAwait(true);

            // If InsertSlidesAsync throws, this event and the LogExit below are both skipped.
            analytics.Track("team-slides-consumption", null);
            
            Loggers.TeamSlides.LogExit();
        }
    }
}
