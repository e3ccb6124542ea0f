/*
 * Records and replays undo history for one asset collection and one library item type. Save stores
 * the non-deleted assets, a child state for every asset that is itself history data, and the Guids
 * of the selected view-model items. Restore turns those stored values back into deletion flags on
 * the assets, then reselects the filter and items. The window view model is not held here; each
 * Save or Restore asks for it by dispatching a message.
 */
namespace ElbeLia.AssetLibrary.Internal
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Zaldaren.ApplicationDispatcher;
    using Zaldaren.Design;
    using Zaldaren.History;
    using Zaldaren.Model;
    using Zaldaren.Runtime.Serialization;
    using ElbeLia.AssetLibrary.ViewModels;

    internal sealed class AssetLibraryHistoryData : IHistoryData
    {
        private const string ListValueName = "list";

        private const string SelectedItemGuidsValueName = "selectedItemGuids";

        private readonly IAssets assets;

        private readonly AssetLibraryItemType assetLibraryItemType;

        public AssetLibraryHistoryData(IAssets assets, AssetLibraryItemType assetLibraryItemType)
        {
            this.assets = assets;
            this.assetLibraryItemType = assetLibraryItemType;
        }

        /// <summary>
        /// Dispatches an empty event args and returns whatever view model a message handler put
        /// into it, or null if none did.
        /// </summary>
        private static AssetLibraryWindowViewModel ViewModel
        {
            get
            {
                var args = new AssetLibraryHistoryEventArgs();
                Messages.Dispatch(args);
                return args.ViewModel;
            }

        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }

        public IHistoryState Save()
        {
            var state = HistoryState.FromIHistoryData(this);
            var allChildren = this.assets.ToList();

            // Deleted assets are left out of the stored list, yet child states are still taken for
            // all assets in the loop below.
            var existingChildren = allChildren.Where(asset => asset.IsDeleted == false).ToList();
            state.Info.AddValue(ListValueName, new ArrayList(existingChildren));

            foreach (IAsset child in allChildren)
            {
                if (child is IHistoryData historyData)
                {
                    state.ChildStates.Add(HistoryState.FromISerializable(historyData, true, false));
                }
            }

            var viewModel = ViewModel;
            if (viewModel != null)
            {
                // Each selected item contributes only its first Guid, or Guid.Empty if it has
                // none.
                var selectedItemGuidsForState = viewModel.SelectedItems.Cast<AssetLibraryItem>().Select(item => item.Guids.FirstOrDefault()).ToList();
                state.Info.AddValue(SelectedItemGuidsValueName, selectedItemGuidsForState);
            }

            return state;
        }

        public void Restore(IHistoryState state)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            var assetChildren = this.assets.OfType<IMutableAsset>().ToList();
            var stateChildren = ((ArrayList)Serialization.GetValue(state.Info, ListValueName, typeof(ArrayList))).OfType<IMutableAsset>().ToList();

            // Assets present now but absent from the saved list, compared with default equality.
            // For example, with current assets A, B, C and a saved list of A, C, only B is marked
            // deleted, and A and C are then undeleted.
            var childrenToDelete = assetChildren.Except(stateChildren);

            foreach (var mutableAsset in childrenToDelete)
            {
                mutableAsset.IsDeleted = true;
            }

            var childrenToRestore = stateChildren;
            foreach (var mutableAsset in childrenToRestore)
            {
                mutableAsset.IsDeleted = false;
            }

            var viewModel = ViewModel;
            // Without a view model, the deletion flags are still restored, but filter and
            // selection are left untouched.
            if (viewModel is null)
            {
                return;
            }

            viewModel.SelectFilterForItemType(this.assetLibraryItemType);

            // A missing key or an empty Guid list leaves the current selection as it is.
            if (Serialization.TryGetValue(state.Info, SelectedItemGuidsValueName, typeof(List<Guid>)) is List<Guid> selectedItemGuids && selectedItemGuids.Count > 0 )
            {
                viewModel.SelectItemsWithGuids(selectedItemGuids.ToArray());
            }
        }
    }
}
