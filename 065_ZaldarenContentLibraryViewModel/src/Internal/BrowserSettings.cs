/*
 * Persists browser settings: the constructor restores the last chosen sorting from a shared
 * properties dictionary, Save writes the current sorting back and then saves window settings, and
 * Cancel saves only the window settings, leaving the stored sorting as it was.
 */
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal class BrowserSettings : IBrowserSettings
    {
        /// <summary>
        /// Fixed dictionary key under which the selected sorting is kept.
        /// </summary>
        private const string PreviouslySelectedSorting = "54553a9f1f284d76bbf0f99e24c503a6";

        protected IWindowSettings windowSettings;
        protected ISortingSelection sortingSelection;
        protected IDictionary<string, object> Properties { get; set; }

        public BrowserSettings(IWindowSettings windowSettings, ISortingSelection sortingSelection, IDictionary<string, object> properties)
        {
            this.windowSettings = windowSettings;
            this.sortingSelection = sortingSelection;
            Properties = properties;
            LoadSorting(sortingSelection, properties);
        }

        public virtual void Save()
        {
            Properties[PreviouslySelectedSorting] = sortingSelection.Selected;
            windowSettings.Save();
        }

        public void Cancel()
        {
            windowSettings.Save();
        }

        private static void LoadSorting(ISortingSelection sortingSelection, IDictionary<string, object> properties)
        {
            // With no stored entry the selection keeps its own default; a stored value that is not
            // a boxed Sorting makes the unboxing cast throw.
            if (properties.TryGetValue(PreviouslySelectedSorting, out var value))
            {
                sortingSelection.Selected = (Sorting)value;
            }
        }
    }
}
