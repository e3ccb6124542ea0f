/*
 * Settings section view model for product updates. It exposes current, new and old version text,
 * installed, frozen, update-available and in-progress flags, a progress bar context, and commands
 * to check, update now, update on close or cancel that, and learn what's new. It also offers a
 * read-only list of available versions.
 */
using Zaldaren.UserSettings;
using Zaldaren.Wpf.ViewModel;
using System.Collections.Generic;
using System.Windows.Input;

namespace ElbeLia.Internal;

internal interface IProductUpdateSectionViewModel : ISettingsSectionViewModel
{
    string CurrentStorylineVersionInfo { get; }
    string NewStorylineVersionInfo { get; }
    string OldStorylineVersionInfo { get; }
    /// <summary>
    /// AutomaticUpdateOnClose is the only settable member; consumers can only read every other
    /// member.
    /// </summary>
    bool AutomaticUpdateOnClose { get; set; }
    bool HasAvailableVersions { get; }
    bool IsAutomaticUpdateOnCloseAvailable { get; }
    bool IsFrozen { get; }
    bool IsInstalled { get; }
    bool IsUpdateAvailable { get; }
    bool IsUpdateInProgress { get; }
    IProgressBar ProgressBarContext { get; }
    bool RequestedUpdateOnClose { get; }
    ICommand CancelUpdateOnCloseCommand { get; }
    ICommand CheckForUpdatesCommand { get; }
    ICommand LearnWhatsNewCommand { get; }
    ICommand UpdateNowCommand { get; }
    ICommand UpdateOnCloseCommand { get; }
    IReadOnlyList<AvailableVersionItemViewModel> AvailableVersions { get; }
}
