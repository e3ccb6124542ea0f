/*
 * Assembles the template browser's view model from the caller's services plus objects built here
 * and in Factory. One state calculator drives both the selection and the item-state factory. The
 * selection, the enableable wrapper and the sorting selection are chained, each wrapping the
 * previous one. A second method creates a batch downloader for a given set of template ids.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.ContentLibrary.ViewModel.Internal.Templates;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using Zaldaren.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Templates
{
    public sealed class DependencyInjector : IDependencyInjector
    {
        private static readonly Lazy<IWindowSettingsFactory> WindowSettingsFactory = new Lazy<IWindowSettingsFactory>(() => new WindowSettingsFactory());
        /// <summary>
        /// Static, so every browser model created by any injector shares one property dictionary
        /// for the life of the process.
        /// </summary>
        private static readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public ITemplateBrowserModel Create(
            ITemplateFactory templateFactory,
            IUsages<ISlideMeta> slideUsages,
            ICacheFactory cacheFactory,
            ConnectionStatus connectionStatus, 
           IMetroColorTable metroColorTable,
            IEnumerable<SlideType> includedSlideTypes, 
            IEnumerable<SlideType> includedSlideTypeFilters,
            IEnumerable<SlideType> appliedSlideTypeFilters,
            bool includeQuizzingFilter,
            IEnumerable<string> inUseTemplateIds,
            IEnumerable<IBuiltInSlide> builtInSlides, 
            IBrowserContext browserContext,
            IContentLibraryViewOptions viewOptions,
            IUrlHandler urlHandler,
            IInProductContent inProductContent,
            bool isUserInTrial,
            ICachedBitmapPrimitiveChecksumValidator checksumValidator)
        {
            var settings = new Internal.Templates.SettingsWrapper(Zaldaren.ContentLibrary.ViewModel.Properties.Settings.Default);
            var stateCalculator = Factory.CreatePackageMetaStateCalculator(
                templateFactory.Library, isUserInTrial);
            // Order matters: the enableable wraps the selection, the sorting selection and the
            // zoom level read the enableable, and all of them go into the same model.
            var selection = new Selection(stateCalculator);
            var enableable = new Enableable<ISlideMeta>(selection);
            var sortingSelection = new EnableableSortingSelection(Factory.WindowState, viewOptions, enableable);
            var cacheKeyCalculator = new CacheKeyCalculator();
            // A template's last-used time is that of its most recently used slide: MaxBy picks the
            // slide with the greatest GetLastUsed, and that slide's time is returned. For example,
            // if one slide was used and another never was, the used slide wins and its time
            // becomes the template's. The shared window state fills two parameters, so both roles
            // act on one object.
            return new TemplateBrowserModel(
                templateFactory, 
                new Zaldaren.Windows.Forms.ViewModel.SearchTextBox { PlaceholderText = Resources.Properties.Resources.SearchForATemplateOrSlide },
                selection, 
                enableable, 
                sortingSelection, 
                cacheFactory, 
                cacheKeyCalculator, 
                Factory.WindowState,
                Factory.WindowState,
                WindowSettingsFactory.Value.Create(settings, new Internal.Templates.ZoomLevel(settings, enableable)), 
                Properties,
                Factory.TabFocusManager,
                Factory.CreateFilterFactory(),
                metroColorTable,
                viewOptions,
                Factory.CreateMetaItemStateFactory(templateFactory.Library, stateCalculator, isUserInTrial),
                Factory.CreateMetaItemComparer<ISlideMeta>(sortingSelection, viewOptions, slideMeta => 
                    slideUsages.GetLastUsed(
                        slideMeta
                        .PackageReference
                        .Slides
                        .MaxBy(slideUsages.GetLastUsed))),
                connectionStatus,
                includedSlideTypes,
                includedSlideTypeFilters,
                appliedSlideTypeFilters,
                includeQuizzingFilter,
                inUseTemplateIds,
                builtInSlides,
                browserContext,
                urlHandler,
                inProductContent,
                isUserInTrial,
                checksumValidator);
        }

        /// <summary>
        /// Casts the factory to IPackageFactory&lt;ITemplateMeta&gt; to reach its localizer. The
        /// passed factory must implement that interface, or the cast throws InvalidCastException.
        /// </summary>
        public IBatchDownloader Create(ITemplateFactory templateFactory, IEnumerable<string> templateIds)
        {
            return new BatchDownloader<ITemplateMeta>(templateFactory.Library, ((IPackageFactory<ITemplateMeta>)templateFactory).Localizer, templateIds);
        }
    }
}
