/*
 * Builds and owns the list of character tiles for the library page. On first enumeration it keeps
 * each meta of a requested character type that is either downloaded or reachable because the
 * connection is up. Each kept meta is wired into a CharacterMetaItem with its own state object,
 * executer and thumbnail provider. The list is built once and reused, so enumeration and Dispose
 * see the same item instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using Zaldaren.ContentLibrary.ViewModel.Characters;

    internal sealed class Characters : IEnumerable<IItem>, IEnumerable<IEnumerable<IFilterValueReference>>, IDisposable
    {
        private readonly Lazy<IEnumerable<IItem>> items;

        public Characters(INotifier notifier,
            ISelection selection, ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, ICharacterFactory characterFactory, IMetaItemStateFactory metaItemStateFactory,
            CropType cropType, IEnumerable<CharacterType> characterTypes, ConnectionStatus connectionStatus, IUrlHandler urlHandler, ICachedBitmapPrimitiveChecksumValidator checksumValidator)
        {
            items = new Lazy<IEnumerable<IItem>>(() => characterFactory.Library.Metas
                .Where(characterMeta => characterTypes.Contains(characterMeta.CharacterType) && (connectionStatus == ConnectionStatus.Connected || characterFactory.Library.IsDownloaded(characterMeta.Id))).Select(IItem (characterMeta) =>
                {
                    // One state object per meta, shared by the executer and the item; the item
                    // disposes it.
                    var metaItemState = metaItemStateFactory.Create(characterMeta);
                    return new CharacterMetaItem(new CharacterMetaExecuter(characterFactory.Library, characterMeta, metaItemState, notifier, urlHandler),
                        new CharacterMetaCachingBitmapPrimitiveProvider(cacheFactory, cacheKeyCalculator, characterFactory.CharacterMetaRenderer,
                            characterMeta, cropType, checksumValidator), characterFactory.Library, selection,
                        characterMeta, characterFactory.Localizer, metaItemState, urlHandler);
                }).ToList());
        }

        public void Dispose()
        {
            // Skipping a list that was never built avoids creating every item only to dispose it.
            if (!items.IsValueCreated)
            {
                return;
            }

            foreach (var item in items.Value)
            {
                item.Dispose();
            }
        }

        public IEnumerator<IItem> GetEnumerator()
        {
            return items.Value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// Each item yields its meta's filter values, so this gives one filter-value sequence per
        /// tile, in the same order.
        /// </summary>
        IEnumerator<IEnumerable<IFilterValueReference>> IEnumerable<IEnumerable<IFilterValueReference>>.GetEnumerator() => items.Value.Cast<IEnumerable<IFilterValueReference>>().GetEnumerator();
    }
}
