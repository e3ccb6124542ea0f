/*
 * Backs one accessibility issue in the checker list with a command that applies an automatic fix
 * picked by the issue code. Depending on the code, the fix switches on a player control or
 * setting, changes every background audio playlist, sets a marker shape's animation to fade,
 * widens responsive orientation inside an undo group, or runs a ribbon command. After the fix,
 * codes for which IsPlayer is true also raise a player property notification, and focus then
 * returns to the issues list.
 */
using System.Windows.Input;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Model.Player;
using Zaldaren.Undo;
using Zaldaren.Wpf;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel.AccessibilityIssueSubViewModels;

public sealed class ButtonFixIssueViewModel : AccessibilityIssueViewModel
{
    /// <summary>
    /// Builds the view model from a found issue and creates AutoFixButtonCommand, which runs
    /// AutoFixIssue.
    /// </summary>
    public ButtonFixIssueViewModel(IPotentialIssue issue,
        AccessibilityIssueListViewModel parentViewModel,
        IBulkOperationManager bulkOperationManager,
        IProjectNavigator projectNavigator,
        ICommandRegistry commandRegistry,
        IProjectProvider projectProvider,
        IProjectFileProvider projectFileProvider,
        Zaldaren.Model.IStandardAnalytics standardAnalytics)
        : base(issue, parentViewModel, bulkOperationManager, projectNavigator, commandRegistry, projectProvider,
            projectFileProvider, standardAnalytics) => AutoFixButtonCommand =
        new Wpf.Command(AutoFixIssue);

    /// <summary>
    /// Overload for callers that only have an issue code; it creates the same AutoFixButtonCommand.
    /// </summary>
    public ButtonFixIssueViewModel(IssueCode issueCode,
        AccessibilityIssueListViewModel parentViewModel,
        IBulkOperationManager bulkOperationManager,
        IProjectNavigator projectNavigator,
        ICommandRegistry commandRegistry,
        IProjectProvider projectProvider,
        IProjectFileProvider projectFileProvider,
        Zaldaren.Model.IStandardAnalytics standardAnalytics)
        : base(issueCode, parentViewModel, bulkOperationManager, projectNavigator, commandRegistry, projectProvider,
            projectFileProvider, standardAnalytics) => AutoFixButtonCommand =
        new Wpf.Command(AutoFixIssue);

    /// <summary>
    /// The fix button binds to this command, and it is set only in the constructors.
    /// </summary>
    public ICommand AutoFixButtonCommand { get; }

    /// <summary>
    /// The analytics event, notification and focus steps below run for any code, including one the
    /// switch does not handle.
    /// </summary>
    private void AutoFixIssue()
    {
        TrackAnalytics("acc-checker-autofix-issue");

        // A code with no case here changes nothing in the project.
        switch (Code)
        {
            case IssueCode.A11yIssueDisabledAccessibilityControls:
                {
                    ProjectProvider.Current.PlayerData.ShowSettingsControl = true;
                    break;
                }

            case IssueCode.A11yIssueDisabledPlaybackSpeed:
                {
                    ProjectProvider.Current.PlayerData.ShowPlaybackSpeedControl = true;
                    break;
                }

            case IssueCode.A11yIssueDisabledSkipNav:
                {
                    ProjectProvider.Current.PlayerData.AccessibilitySettings.SkipNavigation = true;
                    break;
                }

            case IssueCode.A11yIssueMissingPlayPause:
                {
                    ProjectProvider.Current.PlayerData.PlayPause = true;
                    break;
                }

            case IssueCode.A11yIssueBackgroundAudioVolume:
                {
                    // When the project has no playlists, this loop changes nothing.
                    foreach (var playlist in ProjectProvider.Current.BackgroundAudio.Playlists)
                    {
                        playlist.DipForSlideAudio = true;
                    }

                    break;
                }

            case IssueCode.A11yIssueBackgroundAudioNotPaused:
                {
                    foreach (var playlist in ProjectProvider.Current.BackgroundAudio.Playlists)
                    {
                        playlist.PauseForSlideVideo = true;
                    }

                    break;
                }


            case IssueCode.A11yIssueMarkerAnimations:
                {
                    // When the issue's shape is not a marker shape, this fix does nothing.
                    if (Shape is IMarkerShape shape)
                    {
                        // The history entry is added before the animation changes and is labelled
                        // with the Animation resource string.
                        shape.AddHistory(Zaldaren.Design.Properties.Resources.Animation);
                        shape.MarkerAnimation = MarkerAnimation.Fade;
                        // This lookup by name may return null, so Update is only called when a
                        // command is found.
                        var command = Design.Commands.Command.GetCommand("RibbonMarkerAnimation");
                        command?.Update(null);
                    }

                    break;
                }


            case IssueCode.A11yIssueRestrictedOrientation:
                {
                    var browserSettings = ProjectProvider.Current;
                    // Browsersettings is added to the undo group before either orientation is
                    // changed, and the group closes when the using block ends.
                    using (
                        var trans = browserSettings.UndoManager.BeginUndoGrouping(
                            Zaldaren.Design.Properties.Resources.ChangeResponsivePlaybackTransactionName))
                    {
                        trans.Add(browserSettings.PlayerData.Browsersettings);
                        browserSettings.PlayerData.Browsersettings.ResponsivePhoneOrientation = ResponsivePlayerOrientation.Both;
                        browserSettings.PlayerData.Browsersettings.ResponsiveTabletOrientation = ResponsivePlayerOrientation.Both;

                        // MakeDirty runs inside the group, after both orientations are set to
                        // Both.
                        browserSettings.MakeDirty(false);
                    }

                    break;
                }

            case IssueCode.A11yIssueMissingModernText:
                {
                    // Unlike the lookup by name above, this result is used without a null check.
                    var command = Design.Commands.Command.GetCommand<RibbonUpgradeAutofitCommand>();
                    command.Execute();
                    break;
                }
        }

        // Player property listeners are only notified for codes that IsPlayer accepts.
        if (Code.IsPlayer())
        {
            Design.Commands.Command.NotifyPlayerPropertiesChanged();
        }

        FocusIssuesList();
    }
}
