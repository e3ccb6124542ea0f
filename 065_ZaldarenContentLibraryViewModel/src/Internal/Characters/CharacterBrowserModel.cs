/*
 * Builds the character browser's view model by wiring the character library, one shared selection,
 * filters, sorting, preview, accept button and navigation together in the constructor, then
 * exposing them as read-only properties. Characters pass through a chain: raw list, then
 * filtering, then sorting, then an Items wrapper that the selection and the consolidated filter
 * and sort sources drive. Poses of a photographic selection pass through a separate filter chain
 * that is rebuilt from the current selection each time it is read. Because most parts take the
 * selection, the selection is created first and is only initialized once the sorted items exist.
 * Window accept and cancel events save or cancel browser settings, and disposal releases the owned
 * parts and detaches those handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using Zaldaren.ContentLibrary.ViewModel.Characters;

	internal sealed class CharacterBrowserModel : DisposableBase, ICharacterBrowserModel
	{
		public CharacterBrowserModel(ICharacterFactory characterFactory, ICharacterUsages characterUsages,
			ISortingSelection sortingSelection, ICacheFactory cacheFactory,
			ICacheKeyCalculator cacheKeyCalculator, IWindowState windowState, IWindowSettings windowSettings,
			ITabFocusManager tabFocusManager, IFilterFactory characterFilterFactory,
			IFilterFactory photographicCharacterPoseFilterFactory, IMetroColorTable colorTable,
			IMetaItemStateFactory metaItemStateFactory,
			IStateCalculator stateCalculator, IStateNotifierFactory<ICharacterMeta> stateNotifierFactory,
			IDictionary<string, object> properties, CropType cropType, IEnumerable<CharacterType> characterTypes,
			ConnectionStatus connectionStatus, IContentLibraryViewOptions viewOptions, bool editingCharacter,
			bool replacingCharacter, ICharacterConfiguration initialConfiguration,
			IComparer<IMetaItem<ICharacterMeta>> comparer, IUrlHandler urlHandler, IInProductContent inProductContent,
			bool isUserInTrial, ICachedBitmapPrimitiveChecksumValidator checksumValidator)
		{
			this.characterFactory = characterFactory;
			this.characterUsages = characterUsages;
			this.sortingSelection = sortingSelection;
			this.cacheFactory = cacheFactory;
			this.cacheKeyCalculator = cacheKeyCalculator;
			this.cropType = cropType;
			this.viewOptions = viewOptions;
			this.windowState = windowState;
			this.windowSettings = windowSettings;
			this.tabFocusManager = tabFocusManager;
			this.colorTable = colorTable;

			// The marquee is chosen once, from the connection status passed in at construction.
			var marqueeFactory = new MarqueeFactory();
			marquee = marqueeFactory.Create(connectionStatus);

			// An item counts as usable in trial by its IsAvailableInTrial flag; this is paired
			// with whether the user is in trial.
			trialInfo = new TrialInfo<ICharacterMeta>(meta => meta.IsAvailableInTrial, isUserInTrial);

			var selectionFactory = new SelectionFactory(characterFactory.CharacterConfigurationFactory,
				characterFactory.PhotographicCharacterFactory);
			var statefulSelectionFactory = new StatefulSelectionFactory(selectionFactory, characterFactory.Library);
			selection = new Selection(statefulSelectionFactory, characterFactory.Library, stateCalculator);
			characters = new Characters(windowState, Selection, cacheFactory, cacheKeyCalculator, characterFactory,
				metaItemStateFactory,
				cropType,
				characterTypes, connectionStatus, urlHandler, checksumValidator);

			// The lambdas defer reading the source, so each layer reads the layer below when it is
			// enumerated rather than holding a snapshot.
			var filteredCharacters = new FilteredItems(() => characters, characterFilterFactory.ItemFilterer);
			var sortedCharacters =
				new SortedItems<IMetaItem<ICharacterMeta>>(() => filteredCharacters, comparer);
			// Filters and sorting selection are merged into one IUpdateable, so Items gets a
			// single source covering both.
			consolidatedUpdateableCharacters = new ConsolidatedUpdateable(
				new IUpdateable[] {characterFilterFactory.Filters, sortingSelection});
			updateableCharacters = new Items(() => sortedCharacters, selection,
				consolidatedUpdateableCharacters);
			// This must run after updateableCharacters is assigned, because Items reads it. The
			// fallback is the first sorted item the user may use. Outside trial, every item
			// qualifies, so it is simply the first item. In trial, it is the first item with
			// IsAvailableInTrial. First throws InvalidOperationException if no item qualifies,
			// including when the list is empty.
			selection.Initialize(initialConfiguration,
				Items.Cast<IMetaItem<ICharacterMeta>>()
					.First(metaItem => !isUserInTrial || metaItem.Meta.IsAvailableInTrial).Meta);
			// Filter items are built over the unfiltered character list and are given the
			// updateable, sorted items.
			filterItems = characterFilterFactory.CreateFilterItems(() => characters,
				characterFactory.Library.Filters,
				updateableCharacters,
				Localizer, ColorTable);

			// A lambda is required here: RawPhotographicPoses builds a new sequence from whatever
			// is selected at the time it is read.
			var filteredPoses = new FilteredItems(() => RawPhotographicPoses,
				photographicCharacterPoseFilterFactory.ItemFilterer);
			updateablePhotographicPoses = new Items(() => filteredPoses, selection,
				photographicCharacterPoseFilterFactory.Filters);
			// The selection is merged in next to the pose items, because the pose set depends on
			// which character is selected.
			consolidatedUpdateablePoses =
				new ConsolidatedUpdateable(new IUpdateable[] {updateablePhotographicPoses, selection});
			photographicCharacterPoseFilterItems = photographicCharacterPoseFilterFactory.CreateFilterItems(
				() => RawPhotographicPoses,
				characterFactory.Library.PoseFilters,
				consolidatedUpdateablePoses,
				Localizer, ColorTable);

			// BrowserSettings receives the selection and the characters. Save and Cancel are
			// called on it from the window's Accepted and Canceled handlers.
			browserSettings = new BrowserSettings(windowSettings, characterFactory.Library.Filters,
				characterFilterFactory.Filters,
				sortingSelection, properties, editingCharacter, selection, characterFactory.Library, characters);

			// The executer's notifier is windowState, through the Notifier property. The preview
			// image and the accept button share the same executer.
			var executer = new CharacterExecuter(characterFactory.Library, stateCalculator, selection, Notifier,
				urlHandler);
			// State notifications cover the raw, unfiltered characters, not the filtered view.
			stateNotifier = stateNotifierFactory.Create(characters.Cast<IMetaItem<ICharacterMeta>>());
			characterAcceptButton = new CharacterAcceptButton(
				executer,
				colorTable,
				selection,
				stateNotifier,
				stateCalculator,
				Localizer,
				replacingCharacter
			);

			previewConfigurationTabs = new PreviewConfigurationTabs(selection, characterFactory.Localizer, colorTable);
			preview = new Preview(new PreviewImage(
					new PreviewImageCachingBitmapPrimitiveProvider(cacheFactory, cacheKeyCalculator, selection,
						characterFactory, cropType), executer),
				characterAcceptButton, selection, urlHandler, inProductContent, characterFactory, Localizer,
				previewConfigurationTabs);
			// Initialize is called only after the preview has been given every dependency it
			// needs.
			preview.Initialize();
			// windowState is passed for two separate parameters.
			navigation = new NavigationTabs(this, characterFactory.Library, windowState, windowState, Localizer,
				ColorTable, windowState.AvailablePages);

			removalListener = new RemovalListener(characterFactory.Library, selection, windowState);

			// These subscriptions are removed again in DisposeManagedResources.
			windowState.Accepted += WindowStateOnAccepted;
			windowState.Canceled += WindowStateOnCanceled;
		}

		public string Caption => Localizer.GetLocalization("Characters");
		ViewModel.INotifier IBrowserModel.Notifier => Notifier;
		public ViewModel.Characters.INotifier Notifier => windowState;
		ViewModel.INotifications IBrowserModel.Notifications => Notifications;
		public ViewModel.Characters.INotifications Notifications => windowState;
		public Page Page => windowState.Page;
		public IMarquee Marquee => marquee;
		public ITrialInfo<ICharacterMeta> TrialInfo => trialInfo;
		public IItems Items => updateableCharacters;
		public ISelection Selection => selection;

		/// <summary>
		/// Each read builds a new sequence. The cast throws InvalidCastException if the current
		/// configuration is not illustrated.
		/// </summary>
		public IEnumerable<IItem> IllustratedExpressions => new IllustratedCharacterExpressions(windowState, Selection,
			cacheFactory, cacheKeyCalculator, characterFactory,
			(IIllustratedCharacterConfiguration) Selection.CharacterConfiguration);


		/// <summary>
		/// Each read builds a new sequence. The cast throws InvalidCastException if the current
		/// configuration is not illustrated.
		/// </summary>
		public IEnumerable<IItem> IllustratedPoses => new IllustratedCharacterPoses(windowState, Selection,
			cacheFactory,
			cacheKeyCalculator, cropType, characterFactory,
			(IIllustratedCharacterConfiguration) Selection.CharacterConfiguration);

		private IEnumerable<IEnumerable<IFilterValueReference>> RawPhotographicPoses
		{
			get
			{
				// A non-photographic selection yields an empty list. Otherwise, poses are built
				// for the selected character's id.
				return !(Selection.CharacterConfiguration is IPhotographicCharacterConfiguration)
					? new List<IEnumerable<IFilterValueReference>>()
					: new PhotographicCharacterPoses(windowState, Selection, cacheFactory,
						cacheKeyCalculator,
						cropType, characterFactory, Selection.CharacterConfiguration.CharacterId, characterUsages);
			}
		}

		public IItems PhotographicPoses => updateablePhotographicPoses;

		public ViewModel.Characters.IPreview Preview => preview;

		public ITab Navigation => navigation;

		public IEnumerable<IFilterItem> FilterItems => filterItems;
		public IEnumerable<IFilterItem> PoseFilterItems => photographicCharacterPoseFilterItems;
		public ISortingSelection SortingSelection => sortingSelection;
		public IWindowSettings WindowSettings => windowSettings;
		public ITabFocusManager TabFocusManager => tabFocusManager;
		public ILocalizer Localizer => characterFactory.Localizer;
		public IMetroColorTable ColorTable => colorTable;
		public CropType CropType => cropType;
		public IContentLibraryViewOptions ViewOptions => viewOptions;

		protected override void DisposeUnmanagedResources()
		{
		}

		/// <summary>
		/// Owned parts are disposed first. The window handlers are detached last, so Save and
		/// Cancel stop running after disposal.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			characters.Dispose();
			consolidatedUpdateableCharacters.Dispose();
			updateableCharacters.Dispose();
			consolidatedUpdateablePoses.Dispose();
			updateablePhotographicPoses.Dispose();
			stateNotifier.Dispose();
			characterAcceptButton.Dispose();
			previewConfigurationTabs.Dispose();
			preview.Dispose();
			navigation.Dispose();
			removalListener.Dispose();
			windowState.Accepted -= WindowStateOnAccepted;
			windowState.Canceled -= WindowStateOnCanceled;
		}

		/// <summary>
		/// Accepting the window saves the browser settings.
		/// </summary>
		private void WindowStateOnAccepted(object sender, EventArgs eventArgs)
		{
			browserSettings.Save();
		}

		/// <summary>
		/// Canceling the window hands off to BrowserSettings.Cancel.
		/// </summary>
		private void WindowStateOnCanceled(object sender, EventArgs eventArgs)
		{
			browserSettings.Cancel();
		}

		private readonly IMarquee marquee;
		private readonly ITrialInfo<ICharacterMeta> trialInfo;
		private readonly Characters characters;
		private readonly ConsolidatedUpdateable consolidatedUpdateableCharacters;
		private readonly Items updateableCharacters;
		private readonly ConsolidatedUpdateable consolidatedUpdateablePoses;
		private readonly Items updateablePhotographicPoses;
		private readonly IEnumerable<IFilterItem> filterItems;
		private readonly IEnumerable<IFilterItem> photographicCharacterPoseFilterItems;
		private readonly IStateNotifier stateNotifier;
		private readonly CharacterAcceptButton characterAcceptButton;
		private readonly ITab previewConfigurationTabs;
		private readonly ICharacterFactory characterFactory;
		private readonly ICharacterUsages characterUsages;
		private readonly ISortingSelection sortingSelection;
		private readonly ICacheFactory cacheFactory;
		private readonly ICacheKeyCalculator cacheKeyCalculator;
		private readonly CropType cropType;
		private readonly IContentLibraryViewOptions viewOptions;
		private readonly Selection selection;
		private readonly Preview preview;
		private readonly ITab navigation;
		private readonly IWindowState windowState;
		private readonly IWindowSettings windowSettings;
		private readonly IMetroColorTable colorTable;
		private readonly ITabFocusManager tabFocusManager;
		private readonly RemovalListener removalListener;
		private readonly BrowserSettings browserSettings;
	}
}
