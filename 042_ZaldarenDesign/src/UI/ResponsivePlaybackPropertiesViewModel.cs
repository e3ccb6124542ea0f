using System.Windows.Forms;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.UI;

/// <summary>
/// Shows the project's responsive playback orientations in the view and, when the view is closed
/// with OK, stores the chosen ones in the project's player browser settings as one undo step.
/// </summary>
public sealed class ResponsivePlaybackPropertiesViewModel
{
    private readonly IResponsivePlaybackPropertiesView view;
    private readonly IProject project;

    public ResponsivePlaybackPropertiesViewModel(IResponsivePlaybackPropertiesView view, IProject project)
    {
        this.view = view;
        this.project = project;

        var browserSettings = project.PlayerData.Browsersettings;
        view.PhonePlayerOrientation = browserSettings.ResponsivePhoneOrientation;
        view.TabletPlayerOrientation = browserSettings.ResponsiveTabletOrientation;
    }

    /// <summary>
    /// Shows the view; true when it was closed with OK. Only a change of the orientations makes the
    /// project dirty and an undo step.
    /// </summary>
    public bool Show(IWin32Window owner)
    {
        if (view.ShowDialog(owner) != DialogResult.OK)
        {
            return false;
        }

        var browserSettings = project.PlayerData.Browsersettings;
        if (browserSettings.ResponsivePhoneOrientation != view.PhonePlayerOrientation ||
            browserSettings.ResponsiveTabletOrientation != view.TabletPlayerOrientation)
        {
            using (var undoGroup = project.UndoManager.BeginUndoGrouping(Properties.Resources.ChangeResponsivePlaybackTransactionName, null))
            {
                undoGroup.Add(browserSettings);
                browserSettings.ResponsivePhoneOrientation = view.PhonePlayerOrientation;
                browserSettings.ResponsiveTabletOrientation = view.TabletPlayerOrientation;
                project.MakeDirty();
            }
        }

        return true;
    }
}
