/*
 * Runs the create-from-team-slides flow: synchronize, let the user get a team project from the
 * view, open it, then record an analytics event. Each step ends the flow quietly when it yields
 * null, so nothing is opened or tracked after a failed sync or a dismissed dialog.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren;
namespace ElbeLia.TeamSlides;

using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using ConnectionStatus = Zaldaren.ThreeSixty.Model.ConnectionStatus;
using IAssetFactory = Zaldaren.ThreeSixty.Model.IAssetFactory;
using IConnection = Zaldaren.ThreeSixty.Model.IConnection;
using ILegacyAnalytics = Zaldaren.Model.ILegacyAnalytics;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using ITeamSlides = Zaldaren.ThreeSixty.Model.ITeamSlides;
using IView = Zaldaren.ContentLibrary.View.IView;
using IWaitCursor = Zaldaren.Windows.Forms.IWaitCursor;

/// <summary>
/// Represents an operation to create a new project from team-slides.
/// </summary>
internal sealed class CreateNewProjectFromTeamSlidesOperation : TeamSlidesOperation
{
    private readonly ITeamSlides teamSlides;

    private readonly IView view;

    private readonly ITeamTemplateOpener teamTemplateOpener;

    private readonly ILegacyAnalytics analytics;

    public CreateNewProjectFromTeamSlidesOperation(
        IWin32Window owner,
        IMessageBox messageBox,
        IConnection connection,
        IInProductContent inProductContent,
        ITeamSlidesSynchronizer teamSlidesSynchronizer,
        IWaitCursor waitCursor,
        ITeamSlides teamSlides,
        IView view,
        ITeamTemplateOpener teamTemplateOpener,
        ILegacyAnalytics analytics)
        : base(
            owner,
            messageBox,
            connection,
            inProductContent,
            teamSlidesSynchronizer,
            waitCursor)
    {
        this.teamSlides = teamSlides;
        this.view = view;
        this.teamTemplateOpener = teamTemplateOpener;
        this.analytics = analytics;
    }

    /// <summary>
    /// Each await uses ConfigureAwait(true), so continuations resume on the captured
    /// synchronization context and later calls to the view and opener stay on it.
    /// </summary>
    public async Task ExecuteAsync()
    {
        (ConnectionStatus connectionStatus, ITeamSlidesManifest? teamSlidesManifest) =
            await this.SynchronizeAsync().ConfigureAwait(true);

        // A null manifest from the base class synchronization ends the operation before any dialog
        // is shown.
        if (teamSlidesManifest is null)
        {
            return;
        }

        ITeamTemplate? newTeamTemplate = await this.view.
            CreateProjectFromTeamTemplateAsync(this.owner, this.teamSlides, connectionStatus, teamSlidesManifest).
            ConfigureAwait(true);

        // Null here means no project came back from the view, so nothing is opened.
        if (newTeamTemplate is null)
        {
            return;
        }

        await this.teamTemplateOpener.OpenAsync(newTeamTemplate).ConfigureAwait(true);

        // Tracked only after OpenAsync completes; an exception from opening skips it.
        this.analytics.Track("team-slides-consumption", null);
    }
}
