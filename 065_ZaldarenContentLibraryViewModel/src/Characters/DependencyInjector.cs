/*
 * Builds a character browser model. The three public Create overloads set the editing and
 * replacing flags and a start page, then all call one private Create. That method decides which
 * pages and character types are offered, builds the window state, sorting selection, settings
 * wrapper and cache key calculator, and passes them with factory-made parts into a
 * CharacterBrowserModel. Static lazy fields hold the window settings factory and view options;
 * each is created on first use and shared by every model this class builds, as is one static
 * property dictionary.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.Internal.Characters;
using Zaldaren.Windows.Forms.Metro;
using ThreeSixty.Model;

public sealed class DependencyInjector : IDependencyInjector
{
	public ICharacterBrowserModel Create(ICharacterFactory characterFactory, ICharacterUsages characterUsages,
		ICacheFactory cacheFactory, ConnectionStatus connectionStatus, IMetroColorTable colorTable,
		CropType cropType, IUrlHandler urlHandler, IInProductContent inProductContent, bool isUserInTrial,
		ICachedBitmapPrimitiveChecksumValidator checksumValidator)
	{
		// Opens a fresh browse with no initial configuration, not editing and not replacing. The
		// parameterless StartPage has no character to search, so its Page is Character.
		return Create(
			characterFactory, characterUsages, cacheFactory, connectionStatus, colorTable, cropType, urlHandler, inProductContent,
			isUserInTrial, false, false, null, new StartPage(), checksumValidator);
	}

	public ICharacterBrowserModel Create(ICharacterFactory characterFactory, ICharacterUsages characterUsages,
		ICacheFactory cacheFactory, ConnectionStatus connectionStatus, IMetroColorTable colorTable,
		CropType cropType, IUrlHandler urlHandler, IInProductContent inProductContent, bool isUserInTrial,
		bool isReplacingCharacter, ICharacterConfiguration? initialConfiguration, Page desiredStartPage, ICachedBitmapPrimitiveChecksumValidator checksumValidator)
	{
		// initialConfiguration must not be null here, because its CharacterId is read to build the
		// start page. The browser is marked as editing.
		return Create(
			characterFactory, characterUsages, cacheFactory, connectionStatus, colorTable, cropType, urlHandler, inProductContent,
			isUserInTrial, true, isReplacingCharacter, initialConfiguration!, new StartPage(characterFactory.Library, initialConfiguration!.CharacterId, desiredStartPage), checksumValidator);
	}

	public ICharacterBrowserModel Create(ICharacterFactory characterFactory, ICharacterUsages characterUsages,
		ICacheFactory cacheFactory, ConnectionStatus connectionStatus, IMetroColorTable colorTable,
		CropType cropType, IUrlHandler urlHandler, IInProductContent inProductContent, bool isUserInTrial,
		ICharacterConfiguration initialConfiguration, Page desiredStartPage, ICachedBitmapPrimitiveChecksumValidator checksumValidator)
	{
		// Same as the overload above, with isReplacingCharacter fixed to false, so all pages and
		// both character types stay available.
		return Create(
			characterFactory, characterUsages, cacheFactory, connectionStatus, colorTable, cropType, urlHandler, inProductContent,
			isUserInTrial, true, false, initialConfiguration, new StartPage(characterFactory.Library, initialConfiguration.CharacterId, desiredStartPage), checksumValidator);
	}

	/// <summary>
	/// Shared builder for every overload. isEditingCharacter is true only when a caller supplied an
	/// initial configuration.
	/// </summary>
	private static ICharacterBrowserModel Create(ICharacterFactory characterFactory, ICharacterUsages characterUsages,
		ICacheFactory cacheFactory, ConnectionStatus connectionStatus, IMetroColorTable colorTable,
		CropType cropType, IUrlHandler urlHander, IInProductContent inProductContent, bool isUserInTrial, bool isEditingCharacter,
		bool isReplacingCharacter, ICharacterConfiguration? initialConfiguration, IStartPage startPage, ICachedBitmapPrimitiveChecksumValidator checksumValidator)
	{
		var availablePages = new List<Page>
		{
			Page.Character
		};

		// A replacement that starts on the Character page offers only that page; any other case
		// adds the expression and pose pages. For example, replacing with a start page of
		// IllustratedExpression still adds all three. startPage.Page is recomputed on each read,
		// so this check and the one below each run the StartPage lookup.
		if (startPage.Page != Page.Character || isReplacingCharacter == false)
		{
			availablePages.Add(Page.IllustratedExpression);
			availablePages.Add(Page.IllustratedPose);
			availablePages.Add(Page.PhotographicPose);
		}

		var availableCharacterTypes = new List<CharacterType>
		{
			CharacterType.Illustrated
		};

		// Uses the same condition as above: a replacement started on the Character page is limited
		// to illustrated characters, and any other case also offers photographic ones.
		if (startPage.Page != Page.Character || isReplacingCharacter == false)
		{
			availableCharacterTypes.Add(CharacterType.Photographic);
		}

		// The window state takes the start page and the page list built above. Sorting, settings
		// and the zoom level below are all built from it, so it must come first.
		var windowState = new WindowState(startPage, availablePages);
		var sorting = new SortingSelection(windowState, ViewOptions.Value);
		var settings = new SettingsWrapper(windowState, ViewModel.Properties.Settings.Default);
		// One package meta state calculator instance is passed both to the meta item state factory
		// and to the model itself.
		var packageMetaStateCalculator = Factory.CreatePackageMetaStateCalculator(characterFactory.Library, isUserInTrial);
		var cacheKeyCalculator = new CacheKeyCalculator(characterFactory.Library);

		// Factory.CreateFilterFactory is called twice, once for each filter argument. The comparer
		// orders items using the sorting selection, the view options and the usages' last-used
		// lookup.
		return new CharacterBrowserModel(
			characterFactory,
			characterUsages,
			sorting,
			cacheFactory,
			cacheKeyCalculator,
			windowState,
			WindowSettingsFactory.Value.Create(settings, new ZoomLevel(settings, windowState)),
			Factory.TabFocusManager,
			Factory.CreateFilterFactory(),
			Factory.CreateFilterFactory(),
			colorTable,
			Factory.CreateMetaItemStateFactory(characterFactory.Library, packageMetaStateCalculator, isUserInTrial),
			packageMetaStateCalculator,
			Factory.CreateStateNotifierFactory<ICharacterMeta>(),
			Properties,
			cropType,
			availableCharacterTypes,
			connectionStatus,
			ViewOptions.Value,
			isEditingCharacter,
			isReplacingCharacter,
			initialConfiguration,
			Factory.CreateMetaItemComparer<ICharacterMeta>(sorting, ViewOptions.Value, characterUsages.GetLastUsed), urlHander, inProductContent, isUserInTrial, checksumValidator);
	}

	/// <summary>
	/// Lazy's default mode makes the first creation thread-safe. After that, every model built here
	/// gets the same window settings factory.
	/// </summary>
	private static readonly Lazy<Internal.IWindowSettingsFactory> WindowSettingsFactory =
		new(() => new Internal.WindowSettingsFactory());

	/// <summary>
	/// One static dictionary instance is passed to every model this class builds.
	/// </summary>
	private static readonly Dictionary<string, object> Properties = [];

	/// <summary>
	/// A single SubscriptionViewOptions instance is passed to the sorting selection, the comparer
	/// and each model.
	/// </summary>
	private static readonly Lazy<IContentLibraryViewOptions> ViewOptions = new(() => new SubscriptionViewOptions());
}
