/*
 * Creates a PackageMetaStateNotifier over the given meta items. The notifier subscribes to them
 * immediately, so the caller must dispose it to detach.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class PackageMetaStateNotifierFactory<T> : IStateNotifierFactory<T> where T : IContentLibraryPackageMeta
    {
        public IStateNotifier Create(System.Collections.Generic.IEnumerable<IMetaItem<T>> metaItems)
        {
            return new PackageMetaStateNotifier<T>(metaItems);
        }
    }
}
