/*
 * Remembers, for each asset item type, the grid selection and scroll position so that switching
 * back to a type can bring them back. Saving copies the view model's selected item, a snapshot of
 * its selected items and the scroll offset into a per-type record. Restoring clears the current
 * selection, scrolls, selects the saved item or else the first row, and adds the saved items back.
 * For grouped grids it then replaces that selection with a group.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AssetLibrary.Controls;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;

namespace ElbeLia.AssetLibrary.Internal
{
    using AssetLibraryWindow = Views.AssetLibraryWindow;

    internal sealed class MultiSelectorState
    {
        private sealed class MultiSelectorStateItem
        {
            public object SelectedItem { get; set; }

            public IList SelectedItems { get; set; }

            public double VerticalOffset { get; set; }
        }

        #region Private Properties

        /// <summary>
        /// Records are created on first use for a type and are never removed; an unseen type
        /// restores to offset 0 with nothing saved.
        /// </summary>
        private readonly IDictionary<AssetLibraryItemType,MultiSelectorStateItem> multiSelectorStateItems = new Dictionary<AssetLibraryItemType, MultiSelectorStateItem>();

        private BindableMultiSelectDataGrid MultiSelector { get; }
        private AssetLibraryWindow Window { get; }

        /// <summary>
        /// The scroll viewer is looked up by name on every access, so the grid's template must
        /// contain a part with this name.
        /// </summary>
        private System.Windows.Controls.ScrollViewer ScrollViewer 
            => MultiSelector.FindChildByName<System.Windows.Controls.ScrollViewer>("DG_ScrollViewer");

        private double VerticalOffset
        {
            get => ScrollViewer.VerticalOffset;
            // Setting the value scrolls the grid instead of storing it.
            set => ScrollViewer.ScrollToVerticalOffset(value);
        }

        private ViewModels.AssetLibraryWindowViewModel ViewModel => (Window.DataContext as ViewModels.AssetLibraryWindowViewModel);

        #endregion

        private MultiSelectorStateItem MultiSelectorStateItemForItemType(AssetLibraryItemType assetLibraryItemType)
        {
            if (!multiSelectorStateItems.TryGetValue(assetLibraryItemType, out var item))
            {
                multiSelectorStateItems[assetLibraryItemType] = item = new MultiSelectorStateItem();
            }
            return item;
        }

        #region Constructors

        public MultiSelectorState(BindableMultiSelectDataGrid multiSelector, AssetLibraryWindow window)
        {
            MultiSelector = multiSelector;
            Window = window;
        }

        #endregion

        #region Internal Methods

        public void SaveStateForItemType(AssetLibraryItemType assetLibraryItemType)
        {
            var multiSelectorStateItem = MultiSelectorStateItemForItemType(assetLibraryItemType);

            multiSelectorStateItem.SelectedItem = ViewModel.SelectedItem;
            // ToList takes a copy, so later changes to the view model's collection do not change
            // what was saved.
            multiSelectorStateItem.SelectedItems = ViewModel.SelectedItems.Cast<object>().ToList();
            multiSelectorStateItem.VerticalOffset = VerticalOffset;
        }

        public void RestoreStateForItemType(AssetLibraryItemType assetLibraryItemType)
        {
            var multiSelectorStateItem = MultiSelectorStateItemForItemType(assetLibraryItemType);

            // Clearing both the window and the view model first keeps the previous type's
            // selection from mixing with the restored one.
            Window.ClearSelectedItems();
            ViewModel.SelectedItem = null;
            ViewModel.SelectedItems = null;

            VerticalOffset = multiSelectorStateItem.VerticalOffset;

            // With no saved item, the first grid row is used instead. The pattern check means a
            // saved group, or an empty grid, skips this selection.
            if ((multiSelectorStateItem.SelectedItem ?? 
                 (MultiSelector.Items.Count > 0 ? MultiSelector.Items[0] : null)) is AssetLibraryItem item)
            {
                MultiSelector.HandleSelectionForCellInput(item);
            }

            if (multiSelectorStateItem.SelectedItems != null)
            {
                // Every saved element is cast to AssetLibraryItem, so a non-item element throws
                // InvalidCastException. When the grid's SelectedItems is null, the adds are
                // skipped.
                foreach (AssetLibraryItem selectedItem in multiSelectorStateItem.SelectedItems)
                {
                    MultiSelector.SelectedItems?.Add(selectedItem);
                }
            }
            
            // one last thing, if grouping is enabled, we'll automatically scroll to the top of the first group if the previous selection was null
            if (MultiSelector.IsGrouping && MultiSelector.Items.Count > 0)
            {
                AssetLibraryItemGroup assetLibraryItemGroup = null;
                // The first group of the view is used only when nothing was saved. A saved
                // selection that is itself a group is selected directly instead.
                if (multiSelectorStateItem.SelectedItem == null && 
                    ViewModel.Library.GetItems() is { } assetLibraryObservableCollection)
                {
                    assetLibraryItemGroup = assetLibraryObservableCollection.GetAssetLibraryItemGroup(
                        MultiSelector.Items.Groups?.OfType<System.Windows.Data.CollectionViewGroup>().FirstOrDefault());
                }
                else if (multiSelectorStateItem.SelectedItem is AssetLibraryItemGroup selectedGroup)
                {
                    assetLibraryItemGroup = selectedGroup;
                }

                if (assetLibraryItemGroup != null)
                {
                    // Clearing again lets the group selection replace the item selection made
                    // above.
                    Window.ClearSelectedItems();
                    Window.SelectGroup(assetLibraryItemGroup);
                }
            }
        }
        #endregion
    }
}
