using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.UserSettings;

namespace ElbeLia.Internal
{
    /// <summary>
    /// The settings dialog's view of its view model: the tabs and custom sections it shows, and
    /// showing, saving and cancelling the edits.
    /// </summary>
    internal interface ISettingsDialog
    {
        IReadOnlyList<ISettingsSectionViewModel> CustomSections { get; }

        IReadOnlyList<SettingsTabViewModel> Tabs { get; }

        SettingsTabViewModel SelectedTab { get; set; }

        /// <summary>
        /// True when a changed setting takes effect only after a restart.
        /// </summary>
        bool AnyRequiresRestart { get; }

        void Show();

        /// <summary>
        /// Saves every changed setting; false when one could not be saved.
        /// </summary>
        Task<bool> SaveAsync();

        /// <summary>
        /// Reverts every section to its stored values.
        /// </summary>
        void Cancel();
    }
}
