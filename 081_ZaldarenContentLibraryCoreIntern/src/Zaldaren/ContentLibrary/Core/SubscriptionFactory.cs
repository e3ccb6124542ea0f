using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Characters.Rendering;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.ContentLibrary.Core.Internal.Subscription;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using PhotographicCharacterPoseMap = Zaldaren.ContentLibrary.Core.Internal.Subscription.PhotographicCharacterPoseMap;

namespace Zaldaren.ContentLibrary.Core
{
    /// <summary>
    /// Every public member is marked obsolete without being an error, so existing callers still
    /// compile but get a warning; keep the attribute on any member added here.
    /// </summary>
    [Obsolete("Backwards-compat for legacy remoting only", false)]
    public sealed class SubscriptionFactory
    {
        /// <summary>
        /// All of these collaborators are built once in the constructor and shared by every factory
        /// this class hands out, so one library and one renderer set serve all cultures and
        /// products.
        /// </summary>
        private readonly ICharacterMap characterMap;
        private readonly ILegacyCharacters legacyCharacterIds;
        private readonly ICharacterCreator characterCreator;
        private readonly CharacterManifestDataProvider characterManifestDataProvider;
        private readonly CharacterLibrary characterLibrary;
        private readonly CharacterMetaRenderer characterMetaRenderer;
        private readonly IIllustratedCharacterRenderer illustratedCharacterRenderer;
        private readonly IPhotographicCharacterRenderer photographicCharacterRenderer;
        private readonly CharacterConfigurationFactory characterConfigurationFactory;
        private readonly PhotographicCharacterPoseMap photographicCharacterPoseMap;
        private readonly TemplateManifestDataProvider templateManifestDataProvider;
        private readonly TemplateLibrary templateLibrary;
        private readonly ITemplateFileFactory templateFileFactory;
        private readonly SlideMetaRenderer slideMetaRenderer;
        /// <summary>
        /// Caches one compatible template library per product so repeated CreateTemplateFactory
        /// calls for the same product reuse the same wrapper instead of building a new one each
        /// time.
        /// </summary>
        private readonly ConcurrentDictionary<Product, ITemplateLibrary> compatibleTemplateLibraries;

        private readonly ManifestDataProvider<IManifest<IReviewItemMeta>, IReviewItemMeta>
            reviewItemManifestDataProvider;

        private readonly PackageManifestDataProvider<IProductMeta> productManifestDataProvider;

        /// <summary>
        ///     Gets the <see cref="IPackageManifestDataProvider{TMeta}" />.
        /// </summary>
        /// <value>
        ///     The <see cref="IPackageManifestDataProvider{TMeta}"/> for the <see cref="ProductMeta"/>.
        /// </value>
        public IPackageManifestDataProvider<IProductMeta> ProductManifestDataProvider
        {
            get { return productManifestDataProvider; }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SubscriptionFactory" /> class.
        /// </summary>
        /// <param name="persistence">
        ///     An <see cref="IPersistence" /> for accessing the various data available on the service.
        /// </param>
        /// <param name="characterManifestPersistence">
        ///     An <see cref="ITypePersistence{T}" />, used to serialize and deserialize <see cref="ICharacter" /> meta data.
        /// </param>
        /// <param name="characterAssetFactory">
        ///     An <see cref="ICharacterAssetFactory" />, used to create resources for <see cref="ICharacter" /> objects.
        /// </param>
        /// <param name="characterDownloader">
        ///     An <see cref="IPackageDownloader{TMeta}"/>, used to download <see cref="ICharacter" /> packages.
        /// </param>
        /// <param name="templateManifestPersistence">
        ///     An <see cref="ITypePersistence{T}" />, used to serialize and deserialize <see cref="ITemplate" /> meta data.
        /// </param>
        /// <param name="templateAssetFactory">
        ///     An <see cref="ITemplateAssetFactory" />, used to create resources for both <see cref="ITemplate" /> and
        ///     <see cref="ITemplateLibrary" /> objects.
        /// </param>
        /// <param name="templateDownloader">
        ///     An <see cref="IPackageDownloader{TMeta}"/>, used to download <see cref="ITemplate" /> packages.
        /// </param>
        /// <param name="cryptorFactory">
        ///     An <see cref="ICryptorFactory" />
        ///     that creates instances of cryptors that can be used to decode file results returned from requests to the backend
        ///     server. The cryptor is also used when reading that data from the file system.
        /// </param>
        /// <param name="streamContainerFactory">
        ///     An <see cref="IStreamContainerFactory" />, used to create instances of
        ///     <see cref="IStreamContainer" /> that are used to contain streams such that the completeness of these streams can
        ///     be validated against a checksum value.
        /// </param>
        /// <param name="fileSystem">
        ///     An <see cref="IFileSystem" />, used to perform all file operations.
        /// </param>
        /// <param name="subscriptionStateProvider">
        ///     An <see cref="ISubscriptionStateProvider" />, used to supply subscription state
        ///     to the download operations.
        /// </param>
        [Obsolete("Backwards-compat for legacy remoting only", false)]
        public SubscriptionFactory(IPersistence persistence,
                                   ITypePersistence<ICharacterManifest> characterManifestPersistence,
                                   ICharacterAssetFactory characterAssetFactory,
                                   IPackageDownloader<ICharacterMeta> characterDownloader,
                                   ITypePersistence<ITemplateManifest> templateManifestPersistence,
                                   ITemplateAssetFactory templateAssetFactory,
                                   IPackageDownloader<ITemplateMeta> templateDownloader,
                                   ITypePersistence<IManifest<IReviewItemMeta>> reviewItemManifestPersistence,
                                   ITypePersistence<IPackageManifest<IProductMeta>> productManifestPersistence,
                                   ICryptorFactory cryptorFactory,
                                   IStreamContainerFactory streamContainerFactory,
                                   IFileSystem fileSystem,
                                   ISubscriptionStateProvider subscriptionStateProvider)
            : this(persistence, characterManifestPersistence, characterAssetFactory, characterDownloader,
                templateManifestPersistence, templateAssetFactory, templateDownloader, reviewItemManifestPersistence,
                productManifestPersistence, cryptorFactory, streamContainerFactory, fileSystem,
                subscriptionStateProvider, null)
        {
        }

        /// <summary>
        /// Full constructor; the shorter overload forwards here with a null thumbnail downloader,
        /// which is passed straight on to the slide meta renderer.
        /// </summary>
        [Obsolete("Backwards-compat for legacy remoting only", false)]
        public SubscriptionFactory(IPersistence persistence,
                                   ITypePersistence<ICharacterManifest> characterManifestPersistence,
                                   ICharacterAssetFactory characterAssetFactory,
                                   IPackageDownloader<ICharacterMeta> characterDownloader,
                                   ITypePersistence<ITemplateManifest> templateManifestPersistence,
                                   ITemplateAssetFactory templateAssetFactory,
                                   IPackageDownloader<ITemplateMeta> templateDownloader,
                                   ITypePersistence<IManifest<IReviewItemMeta>> reviewItemManifestPersistence,
                                   ITypePersistence<IPackageManifest<IProductMeta>> productManifestPersistence,
                                   ICryptorFactory cryptorFactory,
                                   IStreamContainerFactory streamContainerFactory,
                                   IFileSystem fileSystem,
                                   ISubscriptionStateProvider subscriptionStateProvider,
                                   IThumbnailDownloader thumbnailDownloader)
        {
            // The map is created first because the legacy character list below needs it.
            characterMap = new Zaldaren.ContentLibrary.Core.Internal.Subscription.CharacterMap();

            // Installed characters are read through the global configuration's file system, not
            // the fileSystem argument, so the two can differ.
            legacyCharacterIds = new LegacyCharacters(new InstalledCharacters(Configuration.Instances.FileSystem),
                characterMap);

            var characterDataFactory = new CharacterDataFactory(characterAssetFactory, persistence);

            // Photographic characters get their own cryptor factory layered over the shared one;
            // the character creator receives both so each character type can use the right one.
            var photographicCharacterCryptorFactory = new PhotographicCharacterCryptorFactory(cryptorFactory);

            characterCreator = new CharacterCreator(characterDataFactory, cryptorFactory,
                photographicCharacterCryptorFactory);

            characterManifestDataProvider = new CharacterManifestDataProvider(characterManifestPersistence);
            // Each manifest provider is initialized before the library that reads it is built; the
            // library's own Initialize then runs against loaded manifest data, so keep this order.
            characterManifestDataProvider.Initialize();

            characterLibrary = new CharacterLibrary(characterManifestDataProvider, characterDownloader,
                characterAssetFactory, characterCreator, legacyCharacterIds, subscriptionStateProvider);

            // Initialized before the renderers and meta renderer are created from it, so they all
            // see a ready library.
            characterLibrary.Initialize();

            illustratedCharacterRenderer = Factory.CreateIllustratedCharacterRenderer(characterLibrary,
                characterCreator);

            photographicCharacterRenderer = Factory.CreatePhotographicCharacterRenderer(characterLibrary,
                characterCreator);

            characterMetaRenderer =
                new CharacterMetaRenderer(characterLibrary, characterAssetFactory, persistence);

            characterConfigurationFactory = new CharacterConfigurationFactory();

            photographicCharacterPoseMap = new PhotographicCharacterPoseMap();

            templateManifestDataProvider = new TemplateManifestDataProvider(templateManifestPersistence);
            // Same order as the characters: load the template manifest, then build and initialize
            // the template library on top of it.
            templateManifestDataProvider.Initialize();

            templateLibrary = new TemplateLibrary(templateManifestDataProvider, templateDownloader,
                templateAssetFactory);

            templateLibrary.Initialize();

            // The template file factory and slide meta renderer both depend on the initialized
            // template library, so they are created after it.
            templateFileFactory = new TemplateFileFactory(templateLibrary, templateAssetFactory, persistence,
                streamContainerFactory, fileSystem);

            slideMetaRenderer = new SlideMetaRenderer(templateLibrary, templateAssetFactory, persistence, 
                thumbnailDownloader);

            compatibleTemplateLibraries = new ConcurrentDictionary<Product, ITemplateLibrary>();

            reviewItemManifestDataProvider = new ManifestDataProvider<IManifest<IReviewItemMeta>, IReviewItemMeta>(
                reviewItemManifestPersistence);
            // The review item and product providers have no dependents here; they are only
            // initialized so their data is loaded once construction finishes.
            reviewItemManifestDataProvider.Initialize();

            productManifestDataProvider = new PackageManifestDataProvider<IProductMeta>(productManifestPersistence);
            productManifestDataProvider.Initialize();
        }

        /// <summary>
        ///     Returns an instance of <see cref="ICharacterFactory" /> used to create <see cref="ICharacter" /> objects suitable
        ///     for consumption based upon a supplied
        ///     culture and a collection of supported cultures.
        /// </summary>
        /// <param name="cultureInfo">
        ///     A <see cref="CultureInfo" /> representing the language in which resources will be returned.
        /// </param>
        /// <param name="supportedCultures">
        ///     An <c>IEnumerable{CultureInfo}</c> containing the collection of supported cultures.
        /// </param>
        /// <returns>
        ///     An <see cref="ICharacterFactory" /> suitable for producing <see cref="ICharacter" /> objects.
        /// </returns>
        [Obsolete("Backwards-compat for legacy remoting only", false)]
        public ICharacterFactory CreateCharacterFactory(CultureInfo cultureInfo,
            IEnumerable<CultureInfo> supportedCultures)
        {
            // A new localizer is built on every call, so each returned factory is bound to the
            // culture it was asked for while sharing the same library.
            var localizer = CreateLocalizer(cultureInfo, supportedCultures, characterManifestDataProvider);

            // The sub-factories are passed as delegates so CharacterFactory can create them with
            // this same localizer.
            return new CharacterFactory(
                characterLibrary,
                ll => new IllustratedCharacterFactory(characterLibrary, ll),
                ll => new PhotographicCharacterFactory(characterLibrary, characterCreator, photographicCharacterPoseMap, ll),
                illustratedCharacterRenderer, 
                photographicCharacterRenderer, 
                characterMetaRenderer, 
                characterConfigurationFactory, 
                characterMap,
                localizer);
        }

        /// <summary>
        ///     Returns an instance of <see cref="ITemplateFactory" /> used to create <see cref="ITemplate" /> objects suitable
        ///     for consumption based upon a supplied
        ///     culture and a collection of supported cultures.
        /// </summary>
        /// <param name="product">
        ///     The <see cref="Product"/> that is to be used to determine which templates are compatible
        /// </param>
        /// <param name="cultureInfo">
        ///     A <see cref="CultureInfo" /> representing the language in which resources will be
        ///     returned.
        /// </param>
        /// <param name="supportedCultures">
        ///     An <c>IEnumerable{CultureInfo}</c> containing the collection of supported cultures.
        /// </param>
        /// <returns>
        ///     An <see cref="ITemplateFactory" />
        ///     suitable for producing <see cref="ITemplate" /> objects.
        /// </returns>
        [Obsolete("Backwards-compat for legacy remoting only", false)]
        public ITemplateFactory CreateTemplateFactory(Product product, CultureInfo cultureInfo, IEnumerable<CultureInfo> supportedCultures)
        {
            // GetOrAdd may run the value delegate more than once under contention, but only one
            // result is stored per product; the delegate uses the product argument, which equals
            // the key.
            return new TemplateFactory(compatibleTemplateLibraries.GetOrAdd(product, key => new CompatibleTemplateLibrary(templateLibrary, product)), templateFileFactory, slideMetaRenderer,
                CreateLocalizer(cultureInfo, supportedCultures, templateManifestDataProvider));
        }

        /// <summary>
        /// Creates a consolidated <see cref="ILocalizer"/> from the <see cref="Internal.Localizer"/>, <see cref="Internal.WebLocalizer"/> and <see cref="Internal.SlideTypeLocalizer"/>
        /// </summary>
        [Obsolete("Backwards-compat for legacy remoting only. Resolve a Func<CultureInfo, IPackageManifestDataProvider, ILocalizer> consolidatedLocalizerFactory instead.", false)]
        public static ILocalizer CreateLocalizer(CultureInfo cultureInfo,
            IEnumerable<CultureInfo> supportedCultures, IPackageManifestDataProvider packageManifestDataProvider)
        {
            // Materialized once so all three localizers share one array and a lazy sequence is not
            // enumerated three times; an array is used as it is without copying.
            var supportedCultureArray = supportedCultures as CultureInfo[] ?? supportedCultures.ToArray();
            // The consolidated localizer wraps three sources: general strings, strings from the
            // given package manifest, and slide type names.
            return new ConsolidatedLocalizer(new List<ILocalizer>
            {
                new Internal.Localizer(cultureInfo, supportedCultureArray),
                new WebLocalizer(cultureInfo, supportedCultureArray, packageManifestDataProvider),
                new SlideTypeLocalizer(cultureInfo, supportedCultureArray)
            });
        }
    }
}
