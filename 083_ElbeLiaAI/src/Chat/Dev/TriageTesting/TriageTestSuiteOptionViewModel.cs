/*
 * View model for one entry in the triage test dialog's suite list, holding its label, path and
 * whether it stands for all suites.
 */
namespace ElbeLia.AI.Chat.Dev.TriageTesting
{
    /// <summary>
    /// Represents a runnable test-suite option in the triage testing dialog.
    /// </summary>
    internal sealed class TriageTestSuiteOptionViewModel : NotifyPropertyChangedSource
    {
        /// <summary>
        /// Backing field for IsChecked; it is the only state that can change after construction.
        /// </summary>
        private bool isChecked;

        public TriageTestSuiteOptionViewModel(string displayName, string fullPath, bool isAllOption)
        {
            DisplayName = displayName;
            FullPath = fullPath;
            IsAllOption = isAllOption;
        }

        public string DisplayName { get; }

        public string FullPath { get; }

        public bool IsAllOption { get; }

        public bool IsChecked
        {
            get => isChecked;
            set => SetField(ref isChecked, value);
        }
    }
}
