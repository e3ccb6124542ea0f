/*
 * Wraps a triage test suite as a selectable list entry, adding " (default)" to the default suite's
 * display name and calling the supplied callback when IsSelected changes after construction.
 */
using ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;
namespace ElbeLia.AI.Chat.Dev.TriageTesting {
    internal sealed class TriageSuiteSelectionItem : NotifyPropertyChangedSource {
        public TriageTestSuiteInfo Suite { get; }
        public bool IsDefault { get; }
        public string DisplayName => IsDefault ? Suite.DisplayName + " (default)" : Suite.DisplayName;
        private bool _isSelected;
        public bool IsSelected {
            get => _isSelected;
            set {
                if (SetField(ref _isSelected, value)) {
                    // Runs only when SetField returns true, and does nothing while the callback
                    // field is still null.
                    selectionChanged?.Invoke();
                }
            }
        }
        private readonly System.Action selectionChanged;

        public TriageSuiteSelectionItem(TriageTestSuiteInfo suite, bool isDefault, bool isSelected, System.Action selectionChanged) {
            this.Suite = suite;
            this.IsDefault = isDefault;
            // Set before the callback is stored, so the initial selection does not invoke it.
            this.IsSelected = isSelected;
            this.selectionChanged = selectionChanged;
        }
    }
}
