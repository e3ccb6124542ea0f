/*
 * Keeps the selection within the visible items. Each time the updateable raises Updated, every
 * selected slide item that has no visible item with an equal meta is deselected. The constructor
 * subscribes to the event, and Dispose unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class SelectionConsistencyEnforcer : IDisposable
    {
        private readonly IUpdateable updateable;
        private readonly IEnumerable<IItem> allItems;
        private readonly IEnumerable<IItem> visibleItems;

        public SelectionConsistencyEnforcer(IUpdateable updateable, IEnumerable<IItem> allItems, IEnumerable<IItem> visibleItems)
        {
            this.updateable = updateable;
            this.allItems = allItems;
            this.visibleItems = visibleItems;
            updateable.Updated += UpdateableOnUpdated;
        }

        public void Dispose()
        {
            this.updateable.Updated -= UpdateableOnUpdated;
        }

        private void UpdateableOnUpdated(object sender, EventArgs eventArgs)
        {
            // ToArray takes a snapshot before the loop, because Deselect changes the selection
            // that Selected reads. Visibility compares metas with Equals, so a different item
            // instance holding an equal meta counts as visible.
            IMetaItem<ISlideMeta>[] selectedItems = allItems.OfType<IMetaItem<ISlideMeta>>().Where(metaItem => metaItem.Selected && !visibleItems.OfType<IMetaItem<ISlideMeta>>().Any(visibleItem => visibleItem.Meta.Equals(metaItem.Meta))).ToArray();
            foreach (IMetaItem<ISlideMeta> selectedItem in selectedItems)
            {
                selectedItem.Deselect();
            }
        }
    }
}
