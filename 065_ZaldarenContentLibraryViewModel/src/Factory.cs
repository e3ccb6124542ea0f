/*
 * Gives the content-library views one static entry point for shared services. The in-memory and
 * persistent caches are resolved lazily from the application container, and three separate cache
 * factories are built over them. Filters, state calculators, notifier factories, comparers and
 * item-state factories are created anew on each call. The tab focus manager and window state are
 * shared objects. The container must be built before the first cache property or
 * CreateMetaItemStateFactory call.
 */
using System.Collections.Generic;
using System;
using Zaldaren.Caching;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using Autofac;

namespace Zaldaren.ContentLibrary.ViewModel
{
    public static class Factory
    {
        /// <summary>
        /// Resolved from the container on first read rather than at type load. Lazy's default
        /// thread-safe mode runs each resolve once, even across threads.
        /// </summary>
        private static readonly Lazy<IInMemoryCache> inMemoryCache = new Lazy<IInMemoryCache>(() =>
            ContainerFactoryBase.Container.Resolve<IInMemoryCache>());
        private static readonly Lazy<IPersistentImageCache> persistentCache = new Lazy<IPersistentImageCache>(() =>
            ContainerFactoryBase.Container.Resolve<IPersistentImageCache>());

        /// <summary>
        /// Each cache factory is its own CacheFactory, but all three are built over the same two
        /// cache instances.
        /// </summary>
        private static Lazy<ICacheFactory> characterCacheFactory = new Lazy<ICacheFactory>(() => 
            new CacheFactory(persistentCache.Value, inMemoryCache.Value));

        public static ICacheFactory CharacterCacheFactory
        {
            get { return characterCacheFactory.Value; }
        }

        private static Lazy<ICacheFactory> templateCacheFactory = new Lazy<ICacheFactory>(() =>
            new CacheFactory(persistentCache.Value, inMemoryCache.Value));

        public static ICacheFactory TemplateCacheFactory
        {
            get { return templateCacheFactory.Value; }
        }

        private static Lazy<ICacheFactory> teamSlidesCacheFactory = new Lazy<ICacheFactory>(() => 
            new CacheFactory(persistentCache.Value, inMemoryCache.Value));

        public static ICacheFactory TeamSlidesCacheFactory
        {
            get { return teamSlidesCacheFactory.Value; }
        }

        public static IFilterFactory CreateFilterFactory()
        {
            return new FilterFactory();
        }

        public static IStateCalculator CreatePackageMetaStateCalculator(
            IContentLibraryPackageLibrary<IContentLibraryPackageMeta> library,
            bool isUserInTrial)
        {
            return new Internal.StateCalculator(library, isUserInTrial);
        }

        public static IStateNotifierFactory<T> CreateStateNotifierFactory<T>()
            where T : IContentLibraryPackageMeta
        {
            return new Internal.PackageMetaStateNotifierFactory<T>();
        }

        /// <summary>
        /// The comparer gets three accessors: the item's meta, its package's publish time and the
        /// caller's last-used lookup. Sorting by use therefore depends entirely on getLastUsedFunc.
        /// </summary>
        public static IComparer<IMetaItem<T>> CreateMetaItemComparer<T>(
            ISortingSelection sortingSelection,
            IContentLibraryViewOptions viewOptions, 
            Func<T, DateTimeOffset> getLastUsedFunc)
            where T : IContentLibraryPackageMetaReference
        {
            return new ItemComparer<T>(sortingSelection, viewOptions, 
                metaItem => ((IMetaItem<T>)metaItem).Meta,
                metaItem => metaItem.PackageReference.PublishedAt,
                getLastUsedFunc);
        }

        public static IMetaItemStateFactory CreateMetaItemStateFactory(
            IContentLibraryPackageLibrary<IContentLibraryPackageMeta> library,
            IStateCalculator stateCalculator,
            bool isUserInTrial)
        {
            // Resolves an Autofac delegate factory whose arguments fill the matching constructor
            // parameters by type. MetaItemStateFactory is not registered as a single instance, so
            // each call builds a new one.
            return ContainerFactoryBase.Container.Resolve<Func<IContentLibraryPackageLibrary<IContentLibraryPackageMeta>, IStateCalculator, bool, IMetaItemStateFactory>>()(library, stateCalculator, isUserInTrial);
        }

        /// <summary>
        /// Created once when the class initialises, so every browser built through this class
        /// shares the same focus manager and window state.
        /// </summary>
        public static ITabFocusManager TabFocusManager { get; } = new TabFocusManager();

        public static IWindowState WindowState { get; } = new WindowState();
    }
}
