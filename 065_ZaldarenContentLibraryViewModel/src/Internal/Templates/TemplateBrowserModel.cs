/*
 * Root view model of the slide template browser. The constructor builds the item pipeline:
 * combined content library and built-in slides go through search, filtering and sorting into an
 * updateable item list. It also creates the filter items, accept button, preview and browser
 * settings, applies the initial slide type filters and selects the first eligible slide.
 * Afterwards the model listens to the notifications, saving the browser settings on accept and
 * cancelling them on cancel. Disposal releases the components it created and removes both
 * handlers.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zaldaren.ContentLibrary.ViewModel.Templates;
    using Zaldaren.Reactive;
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.Windows.Forms.Metro;
    using Zaldaren.Windows.Forms.ViewModel;
    using INotifications = Zaldaren.ContentLibrary.ViewModel.INotifications;

    internal sealed class TemplateBrowserModel : DisposableBase, ITemplateBrowserModel
    {
        private readonly IMarquee marquee;
        private readonly ITrialInfo<ISlideMeta> trialInfo;
        /// <summary>
        /// Source stage of the item pipeline, combining content library slides with built-in
        /// slides.
        /// </summary>
        private readonly CombinedSlides slides;
        /// <summary>
        /// End of the pipeline, exposed as Items.
        /// </summary>
        private readonly Internal.Items updateableSlides;
        /// <summary>
        /// Merges change signals from the filters, the search box wrapper and the sorting selection
        /// into the single updateable handed to the item list.
        /// </summary>
        private readonly ConsolidatedUpdateable consolidatedUpdateableSlides;
        private readonly SelectionConsistencyEnforcer selectionConsistencyEnforcer;
        private readonly IEnumerable<IFilterItem> filterItems;
        private readonly SlideAcceptButton slideAcceptButton;
        private readonly ITemplateFactory templateFactory;
        private readonly ISearchTextBox searchTextBox;
        private readonly ISelection selection;
        private readonly ISortingSelection sortingSelection;
        private readonly INotifier notifier;
        private readonly INotifications notifications;
        private readonly IWindowSettings windowSettings;
        private readonly ITabFocusManager tabFocusManager;
        private readonly IMetroColorTable colorTable;
        private readonly IContentLibraryViewOptions viewOptions;
        /// <summary>
        /// Saved when notifications report Accepted and cancelled when they report Canceled.
        /// </summary>
        private readonly IBrowserSettings browserSettings;
        private readonly SlidePreview preview;
        private readonly IBrowserContext browserContext;
        private readonly TextBoxUpdateable textBoxUpdateable;

        public string Caption
        {
            get
            {
                return this.browserContext.Caption;
            }
        }

        public string Context
        {
            get
            {
                return this.browserContext.Heading;
            }
        }

        public INotifier Notifier
        {
            get
            {
                return this.notifier;
            }
        }

        public INotifications Notifications
        {
            get
            {
                return this.notifications;
            }
        }

        public IMarquee Marquee
        {
            get
            {
                return this.marquee;
            }
        }

        public ITrialInfo<ISlideMeta> TrialInfo
        {
            get
            {
                return this.trialInfo;
            }
        }

        public IItems Items
        {
            get
            {
                return this.updateableSlides;
            }
        }

        public ISelection Selection
        {
            get
            {
                return this.selection;
            }
        }

        public ISlidePreview Preview
        {
            get
            {
                return this.preview;
            }
        }

        public IEnumerable<IFilterItem> FilterItems
        {
            get
            {
                return this.filterItems;
            }
        }

        public ISearchTextBox SearchTextBox
        {
            get
            {
                return this.searchTextBox;
            }
        }

        public ISortingSelection SortingSelection
        {
            get
            {
                return this.sortingSelection;
            }
        }

        public IWindowSettings WindowSettings
        {
            get
            {
                return this.windowSettings;
            }
        }

        public ITabFocusManager TabFocusManager
        {
            get
            {
                return this.tabFocusManager;
            }
        }

        public ILocalizer Localizer
        {
            get
            {
                // The template factory's localizer is what the preview and filter items receive
                // through this property.
                return this.templateFactory.Localizer;
            }
        }

        public IMetroColorTable ColorTable
        {
            get
            {
                return this.colorTable;
            }
        }

        public IContentLibraryViewOptions ViewOptions
        {
            get
            {
                return this.viewOptions;
            }
        }       

        public TemplateBrowserModel(ITemplateFactory templateFactory, ISearchTextBox searchTextBox, ISelection selection, IEnableable enableable, ISortingSelection sortingSelection, ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, INotifier notifier, INotifications notifications, IWindowSettings windowSettings, IDictionary<string, object> properties, ITabFocusManager tabFocusManager, IFilterFactory filterFactory, IMetroColorTable colorTable, IContentLibraryViewOptions viewOptions, IMetaItemStateFactory metaItemStateFactory, IComparer<IMetaItem<ISlideMeta>> comparer, ConnectionStatus connectionStatus, IEnumerable<SlideType> includedSlideTypes, IEnumerable<SlideType> includedSlideTypeFilters, IEnumerable<SlideType> appliedSlideTypeFilters, bool includeQuizzingFilter, IEnumerable<string> inUseTemplateIds, IEnumerable<IBuiltInSlide> builtInSlides, IBrowserContext browserContext, IUrlHandler urlHandler, IInProductContent inProductContent, bool isUserInTrial, ICachedBitmapPrimitiveChecksumValidator checksumValidator)
        {
            {
                this.templateFactory = templateFactory;
                this.searchTextBox = searchTextBox;
                this.selection = selection;
                this.sortingSelection = sortingSelection;
                this.notifier = notifier;
                this.notifications = notifications;
                this.windowSettings = windowSettings;
                this.tabFocusManager = tabFocusManager;
                this.colorTable = colorTable;
                this.viewOptions = viewOptions;
                this.browserContext = browserContext;

                // One executer is shared by the built-in slides, the accept button and the preview
                // image, so every accept path reaches the same notifier.
                var acceptExecuter = new AcceptExecuter(notifier);
                this.marquee = new MarqueeFactory().Create(connectionStatus);
                // An item counts as available in trial when its package says so; isUserInTrial
                // tells whether that restriction concerns the current user.
                this.trialInfo = new TrialInfo<ISlideMeta>((meta) => meta.PackageReference.IsAvailableInTrial, isUserInTrial);

                // Existing arrays are reused, and other sequences are copied once so they are not
                // enumerated again later.
                var builtInSlideArray = builtInSlides as IBuiltInSlide[] ?? builtInSlides.ToArray();
                var inUseTemplateIdArray = inUseTemplateIds as string[] ?? inUseTemplateIds.ToArray();

				this.slides = new CombinedSlides(new ContentLibrarySlides(notifier, selection, cacheFactory, cacheKeyCalculator, templateFactory, metaItemStateFactory, connectionStatus, includedSlideTypes, checksumValidator), new BuiltInSlides(builtInSlideArray, cacheFactory, cacheKeyCalculator, acceptExecuter, selection, templateFactory.Localizer));
                // Each stage reads the previous one through a delegate, giving the order search,
                // filter, sort.
                var searchedSlides = new SearchedItems(() => this.slides, new ItemSearcher(searchTextBox, new QueryAnalyzer()));
                var filteredSlides = new FilteredItems(() => searchedSlides, filterFactory.ItemFilterer);
                var sortedSlides = new SortedItems<IMetaItem<ISlideMeta>>(() => filteredSlides, comparer);
                this.textBoxUpdateable = new TextBoxUpdateable(this.searchTextBox);
                // A change in the filters, the search text or the sort order triggers an update of
                // the item list.
                this.consolidatedUpdateableSlides = new ConsolidatedUpdateable(new List<IUpdateable> { filterFactory.Filters, textBoxUpdateable , sortingSelection });
                this.updateableSlides = new Internal.Items(() => sortedSlides, selection, consolidatedUpdateableSlides);                
                this.selectionConsistencyEnforcer = new SelectionConsistencyEnforcer(updateableSlides, slides, updateableSlides);

                var builtInKeyValue = templateFactory.Library;
                var builtInRawFilter = builtInSlideArray;
                var inUseTemplatesFilter = inUseTemplateIdArray;
                var allFilter = templateFactory.Library;

                // The question and result categories become filter values only when the quizzing
                // filter is requested.
                var slideCategories = includeQuizzingFilter ? new[] { SlideCategory.Question, SlideCategory.Result } : Enumerable.Empty<SlideCategory>();

                var slideFilters = new CombinedSlideFilters(builtInKeyValue, builtInRawFilter, inUseTemplatesFilter, new ContentLibraryFilters(allFilter, includedSlideTypeFilters, slideCategories));
                // Filter items receive the searched stage, which comes before filtering.
                this.filterItems = filterFactory.CreateFilterItems(() => searchedSlides, slideFilters, updateableSlides, this.Localizer, this.ColorTable);
                this.slideAcceptButton = new SlideAcceptButton(acceptExecuter, this.ColorTable, selection, browserContext);
                this.preview = new SlidePreview(
                                                new SlidePreviewImage(selection, new SlidePreviewImageCachingBitmapPrimitiveProvider(cacheFactory, cacheKeyCalculator, templateFactory, selection), acceptExecuter, enableable, urlHandler),
                                                this.slideAcceptButton,
                                                selection,
                                                urlHandler,
                                                inProductContent,
                                                this.Localizer,
                                                this.browserContext);
                this.browserSettings = new FilterBrowserSettings(windowSettings, sortingSelection, properties, slideFilters, filterFactory.Filters, true);
                // Replaces the active filters with the given slide types, unless the set is empty,
                // in which case current filters stay.
                new SlideTypeFilters(filterFactory, slideFilters).Apply(appliedSlideTypeFilters);
                // Initialize runs before the first item is selected; the preview's Localizer and
                // description getters fail their CheckInitialized guard without it.
                this.preview.Initialize();
                // Selects the first sorted slide, or for a trial user the first one available in
                // trial; for example, sorted [A not in trial, B in trial] selects B for a trial
                // user and A otherwise. First throws if nothing qualifies.
                selection.Add(sortedSlides.Cast<IMetaItem<ISlideMeta>>().First(metaItem => !isUserInTrial || metaItem.Meta.PackageReference.IsAvailableInTrial).Meta);
            }
            // Handlers are attached only after every component exists, since accepting or
            // cancelling uses browserSettings.
            this.SubscribeToEvents();
        }

        protected override void DisposeManagedResources()
        {
            // Each component created in the constructor is disposed, and the notification handlers
            // are removed last.
            this.updateableSlides.Dispose();
            this.slides.Dispose();
            this.consolidatedUpdateableSlides.Dispose();
            this.selectionConsistencyEnforcer.Dispose();
            this.slideAcceptButton.Dispose();
            this.preview.Dispose();
            this.textBoxUpdateable.Dispose();
            this.UnsubscribeFromEvents();
        }

        /// <summary>
        /// Nothing unmanaged is held.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
        }

        private void SubscribeToEvents()
        {
            this.notifications.Accepted += this.NotificationsAccepted;
            this.notifications.Canceled += this.NotificationsCanceled;
        }

        private void UnsubscribeFromEvents()
        {
            this.notifications.Accepted -= this.NotificationsAccepted;
            this.notifications.Canceled -= this.NotificationsCanceled;
        }

        private void NotificationsAccepted(object sender, EventArgs eventArgs)
        {
            // Accepting the dialog saves the browser settings.
            this.browserSettings.Save();
        }

        private void NotificationsCanceled(object sender, EventArgs eventArgs)
        {
            // Cancelling calls Cancel on the browser settings instead of saving them.
            this.browserSettings.Cancel();
        }
    }
}
