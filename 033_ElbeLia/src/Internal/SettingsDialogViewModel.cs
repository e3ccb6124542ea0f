/*
 * Backs the settings dialog: it builds one tab per settings group out of group view models and
 * custom sections, tracks their combined dirty and error state, and saves or reverts them. The
 * constructor subscribes to PropertyChanged on every setting and every section. Each relevant
 * change recomputes IsDirty and raises notifications for the derived properties HasErrors, CanSave
 * and AnyRequiresRestart. Show reloads all content before raising Shown, and SaveAsync and Cancel
 * end by calling Hide on success. The private IsSaving flag keeps saves from overlapping.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Model;
using Zaldaren.UserSettings;
using Zaldaren.Wpf.Icons;
using Serilog;
using ResourcesProperties = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Internal
{
    internal sealed class SettingsDialogViewModel : NotifyPropertyChangedSource, ISettingsDialog
    {
        private bool isDirty;
        private string saveErrorMessage;
        private SettingsTabViewModel selectedTab;
        private bool isSaving;
        private bool isShowing;
        private readonly ISettingsPersistence settingsPersistence;
        private readonly IErrorReporter errorReporter;
        private readonly ILogger logger;
        /// <summary>
        /// Holds the display name and icon for each known group. Groups missing from this table get
        /// a fallback built by GetGroupMetadata.
        /// </summary>
        private static readonly IReadOnlyDictionary<SettingsGroup, SettingsGroupMetadata> GroupMetadata =
             new Dictionary<SettingsGroup, SettingsGroupMetadata>
            {
                [SettingsGroup.General] = new SettingsGroupMetadata(
                   ResourcesProperties.General,
                   IconType.General),
                [SettingsGroup.Authoring] = new SettingsGroupMetadata(
                    ResourcesProperties.SettingsGroupAuthoring,
                    IconType.Authoring),
                [SettingsGroup.AI] = new SettingsGroupMetadata(
                    ResourcesProperties.SettingsGroupAI,
                    IconType.AI),
                [SettingsGroup.Privacy] = new SettingsGroupMetadata(
                    ResourcesProperties.SettingsGroupPrivacy,
                    IconType.Privacy),
                [SettingsGroup.Advanced] = new SettingsGroupMetadata(
                    ResourcesProperties.Advanced,
                    IconType.Advanced),
                [SettingsGroup.Updates] = new SettingsGroupMetadata(
                   ResourcesProperties.SettingsGroupUpdates,
                    IconType.Updates),
                [SettingsGroup.Developer] = new SettingsGroupMetadata(
                    ResourcesProperties.SettingsGroupDeveloper,
                    IconType.Development)
            };
        public event System.EventHandler Shown;
        public event System.EventHandler Hidden;
        public IReadOnlyList<ISettingsGroupViewModel> Groups { get; }
        public IReadOnlyList<ISettingsSectionViewModel> CustomSections { get; }
        public IReadOnlyList<SettingsTabViewModel> Tabs { get; }
        public SettingsTabViewModel SelectedTab
        {
            get => selectedTab;
            set => SetField(ref selectedTab, value);
        }
        public bool IsDirty
        {
            get => isDirty;
            private set => SetField(ref isDirty, value);
        }
        /// <summary>
        /// This is recomputed on every read and has no backing field, so the PropertyChanged
        /// handlers must raise its notification themselves.
        /// </summary>
        public bool HasErrors => Groups.Any(g => g.Settings.Any(s => s.HasErrors)) ||
                                 CustomSections.Any(s => s.HasErrors);
        public bool CanSave => IsDirty && !HasErrors && !IsSaving;
        public bool AnyRequiresRestart => Groups.Any(g => g.Settings.Any(s => s.RequiresRestart && s.IsDirty)) ||
                                          CustomSections.Any(s => s.RequiresRestart && s.IsDirty);
        public string SaveErrorMessage
        {
            get => saveErrorMessage;
            private set => SetField(ref saveErrorMessage, value);
        }
        /// <summary>
        /// This is private so that only SaveAsync toggles it. CanSave is re-announced only when
        /// SetField reports a change.
        /// </summary>
        private bool IsSaving
        {
            get => isSaving;
            set
            {
                if (SetField(ref isSaving, value))
                {
                    NotifyPropertyChanged(nameof(CanSave));
                }
            }
        }
        public SettingsDialogViewModel(
            IEnumerable<ISettingsGroupViewModel> groupViewModels,
            IEnumerable<ISettingsSectionViewModel> customSections,
            ISettingsPersistence settingsPersistence,
            IErrorReporter errorReporter,
            ILogger logger)
        {
            this.settingsPersistence = settingsPersistence;
            this.errorReporter = errorReporter;
            this.logger = logger;

            // Both lists are sorted by their SettingsGroup value, which fixes the order of
            // settings and sections within each tab.
            Groups = groupViewModels
                .OrderBy(g => g.Group)
                .ToList();
            CustomSections = customSections
                .OrderBy(s => s.Group)
                .ToList();

            // Indexing an ILookup with a missing key yields an empty sequence, so a group that has
            // settings but no custom sections still gets a valid empty section list.
            var sectionGroupMap = CustomSections.ToLookup(s => s.Group);
            // The group keys come from both lists and are deduplicated. For example, two General
            // group view models plus one Privacy section give two tabs: General holds the settings
            // of both view models, and Privacy holds only the section. Tabs with neither settings
            // nor sections are dropped, and the rest are sorted by group.
            Tabs = Groups.Select(group => group.Group)
                .Concat(CustomSections.Select(section => section.Group))
                .Distinct()
                .Select(group => {
                    var metadata = GetGroupMetadata(group);
                    var groupViewModels = Groups.Where(g => g.Group == group).ToList();
                    // The tab title comes from the first matching group view model, or from the
                    // metadata name when only sections use this group.
                    return new SettingsTabViewModel(
                        group,
                        groupViewModels.FirstOrDefault()?.DisplayName ?? metadata.DisplayName,
                        groupViewModels.SelectMany(g => g.Settings),
                        sectionGroupMap[group],
                        metadata.IconType);
                })
                .Where(tab => tab.Settings.Any() || tab.CustomSections.Any())
                .OrderBy(tab => tab.Group)
                .ToList();
            // The field is set directly because nothing is bound yet during construction. It stays
            // null when no tab survives the filter.
            selectedTab = Tabs.FirstOrDefault();

            // Track dirty state from any setting across all groups
            foreach (var group in Groups)
            {
                foreach (var setting in group.Settings)
                {
                    setting.PropertyChanged += OnSettingPropertyChanged;
                }
            }
            foreach (var customSection in CustomSections)
            {
                customSection.PropertyChanged += OnCustomSectionPropertyChanged;
            }

            // Sets the initial IsDirty and raises the derived notifications before the dialog is
            // first shown.
            UpdateDirtyState();
        }
        public void Show()
        {
            // A repeated Show while the dialog is open does nothing, so it neither reloads the
            // content nor raises Shown again.
            if (isShowing)
            {
                return;
            }

            SaveErrorMessage = string.Empty;

            foreach (var group in Groups)
            {
                group.Reload();
            }
            foreach (var customSection in CustomSections)
            {
                customSection.Load();
            }
            UpdateDirtyState();
            // The flag is set only after reloading has finished, just before listeners hear Shown.
            isShowing = true;
            Shown?.Invoke(this, System.EventArgs.Empty);
        }

        public void Hide()
        {
            isShowing = false;
            Hidden?.Invoke(this, System.EventArgs.Empty);
        }
        public async Task<bool> SaveAsync()
        {
            // IsDirty is not checked here. A call with nothing changed falls through to the empty
            // check below, which hides the dialog and reports success.
            if (HasErrors || IsSaving)
            {
                return false;
            }
            try
            {
                IsSaving = true;
                SaveErrorMessage = string.Empty;

                var dirtyGroups = Groups
                    .Where(group => group.Settings.Any(setting => setting.IsDirty))
                    .ToList();
                var dirtySections = CustomSections
                    .Where(section => section.IsDirty)
                    .ToList();

                // With nothing dirty, persistence is never touched and the call counts as a
                // successful save.
                if (dirtyGroups.Count == 0 && dirtySections.Count == 0)
                {
                    Hide();
                    return true;
                }

                // Every dirty section is validated before anything is written, so a failed
                // validation leaves all data unsaved. This path returns false without setting
                // SaveErrorMessage.
                foreach (var customSection in dirtySections)
                {
                    if (!customSection.Validate())
                    {
                        return false;
                    }
                }
                // Groups are saved one after another, before any section. ConfigureAwait(true)
                // resumes on the captured context, so the property changes that follow are raised
                // there.
                foreach (var group in dirtyGroups)
                {
                    await group.SaveAsync(settingsPersistence)
                        .ConfigureAwait(true);
                }
                // When a section fails here, the groups and the earlier sections have already been
                // persisted, and the dialog stays open showing the error message.
                foreach (var customSection in dirtySections)
                {
                    if (!await customSection.SaveAsync().ConfigureAwait(true))
                    {
                        SaveErrorMessage = ResourcesProperties.SettingsDialogSaveFailed;
                        return false;
                    }
                }
                Hide();
                return true;
            }
            catch (System.Exception ex)
            {
                // The error report is started but not awaited. The dialog stays open with a
                // generic message and the method returns false.
                logger.Error(ex, "Failed to persist settings");
                errorReporter.SendSilentlyAsync(ex).Forget();
                SaveErrorMessage = ResourcesProperties.SettingsDialogSaveFailed;
                return false;
            }
            finally
            {
                // This runs on every path, including the early returns inside the try, so saving
                // can always be attempted again.
                IsSaving = false;
            }
        }
        /// <summary>
        /// Reverts only the settings that are dirty, but calls Cancel on every custom section. It
        /// then clears the error, recomputes the dirty state and hides the dialog.
        /// </summary>
        public void Cancel()
        {
            // Revert any pending changes back to original values
            foreach (var group in Groups)
            {
                foreach (var setting in group.Settings.Where(s => s.IsDirty))
                {
                    setting.Revert();
                }
            }
            foreach (var customSection in CustomSections)
            {
                customSection.Cancel();
            }
            SaveErrorMessage = string.Empty;
            UpdateDirtyState();
            Hide();
        }
        /// <summary>
        /// A change to IsDirty recomputes the aggregate over all settings rather than trusting the
        /// sender alone. A change to HasErrors only re-announces the derived properties, because
        /// HasErrors is computed on read.
        /// </summary>
        private void OnSettingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ISettingViewModel.IsDirty))
            {
                UpdateDirtyState();
            }

            if (e.PropertyName == nameof(ISettingViewModel.HasErrors))
            {
                NotifyPropertyChanged(nameof(HasErrors));
                NotifyPropertyChanged(nameof(CanSave));
            }
        }
        private void OnCustomSectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ISettingsSectionViewModel.IsDirty))
            {
                UpdateDirtyState();
            }
            if (e.PropertyName == nameof(ISettingsSectionViewModel.HasErrors))
            {
                NotifyPropertyChanged(nameof(HasErrors));
                NotifyPropertyChanged(nameof(CanSave));
            }
        }
        /// <summary>
        /// This scans all settings and sections on each call. AnyRequiresRestart and CanSave are
        /// raised on every call because both depend on dirty flags even when IsDirty itself did not
        /// change.
        /// </summary>
        private void UpdateDirtyState()
        {
            IsDirty = Groups.Any(g => g.Settings.Any(s => s.IsDirty)) ||
                      CustomSections.Any(s => s.IsDirty);
            NotifyPropertyChanged(nameof(AnyRequiresRestart));
            NotifyPropertyChanged(nameof(CanSave));
        }
        /// <summary>
        /// A group that is not in the table gets its enum name as the title and the General icon.
        /// </summary>
        private static SettingsGroupMetadata GetGroupMetadata(SettingsGroup group)
        {
            if (GroupMetadata.TryGetValue(group, out var metadata))
            {
                return metadata;
            }
            return new SettingsGroupMetadata(group.ToString(), IconType.General);
        }
        private sealed class SettingsGroupMetadata
        {
            public string DisplayName { get; }
            public IconType IconType { get; }
            public SettingsGroupMetadata(string displayName, IconType iconType)
            {
                DisplayName = displayName;
                IconType = iconType;
            }
        }
    }
}
