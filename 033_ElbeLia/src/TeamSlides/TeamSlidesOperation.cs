using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.Properties;

using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using IWaitCursor = Zaldaren.Windows.Forms.IWaitCursor;

namespace ElbeLia.TeamSlides;

/// <summary>
/// The steps that the team slides operations share: the team slides manifest synchronized under
/// the wait cursor together with the team slides service's connection status, and errors shown
/// with the link to their help content.
/// </summary>
internal abstract class TeamSlidesOperation
{
    protected readonly IWin32Window owner;
    protected readonly IMessageBox messageBox;
    protected readonly IConnection connection;
    protected readonly IInProductContent inProductContent;
    protected readonly ITeamSlidesSynchronizer teamSlidesSynchronizer;
    protected readonly IWaitCursor waitCursor;

    protected TeamSlidesOperation(IWin32Window owner, IMessageBox messageBox, IConnection connection, IInProductContent inProductContent, ITeamSlidesSynchronizer teamSlidesSynchronizer, IWaitCursor waitCursor)
    {
        this.owner = owner;
        this.messageBox = messageBox;
        this.connection = connection;
        this.inProductContent = inProductContent;
        this.teamSlidesSynchronizer = teamSlidesSynchronizer;
        this.waitCursor = waitCursor;
    }

    /// <summary>
    /// The team slides service's status and the manifest the synchronizer gives (null when it has
    /// none); the callers decide what an unconnected status means for them.
    /// </summary>
    protected async Task<(ConnectionStatus ConnectionStatus, ITeamSlidesManifest? TeamSlidesManifest)> SynchronizeAsync()
    {
        using (waitCursor.Show())
        {
            var connectionStatus = await connection.CheckTeamSlidesStatusAsync().ConfigureAwait(true);
            var teamSlidesManifest = await teamSlidesSynchronizer.SynchronizeAsync().ConfigureAwait(true);
            return (connectionStatus, teamSlidesManifest);
        }
    }

    /// <summary>
    /// Shows the error with the address of its help content below it.
    /// </summary>
    protected void ShowError(string message, InProductContentId contentId)
    {
        var url = inProductContent.GetUrl(contentId);
        var text = string.IsNullOrEmpty(url) ? message : message + "\n\n" + url;
        messageBox.Show(owner, text, Resources.TeamSlides, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
