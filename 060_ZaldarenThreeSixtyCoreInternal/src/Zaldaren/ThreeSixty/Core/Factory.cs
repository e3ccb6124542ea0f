/*
 * Hands out per-client character, template, review item, reach and product factories, building
 * each from services resolved from the shared Container. Each kind has its own cache keyed by
 * IClientInfo, so a client that compares equal to an earlier one gets the same factory back.
 * Character, template and product factories come from one shared SubscriptionFactory, built on the
 * first call to any of those three getters. Review item and reach factories are built directly
 * from container services. No call order is required, but the container must have its
 * registrations in place before the first getter runs.
 */
using System;
using System.Collections.Concurrent;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.Core;
using Zaldaren.Doubles.IO;
using Zaldaren.Ioc;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Core.Internal;
using Zaldaren.ThreeSixty.Core.Internal.Reach;
using Zaldaren.ThreeSixty.Core.Internal.Review;
using Zaldaren.ThreeSixty.Model;
using SubscriptionFactory = Zaldaren.ContentLibrary.Core.SubscriptionFactory;
using Autofac;
using static Zaldaren.Configuration.ContainerFactoryBase;

namespace Zaldaren.ThreeSixty.Core;

/// <summary>
/// Obsolete with a message and no error flag, so every use compiles with a warning rather than
/// failing.
/// </summary>
[Obsolete("Backwards-compat for legacy remoting only")]
public static class Factory
{
    /// <summary>
    /// Built on first use, from the container's services at that time; the default Lazy mode
    /// builds it only once across threads.
    /// </summary>
    [Obsolete("Backwards-compat for legacy remoting only")] private static readonly Lazy<SubscriptionFactory> subscriptionFactory = new(() =>
        new SubscriptionFactory(
            Container.ResolveKeyed<IPersistence>(LocationKeys.LocalAppData),
            Container.Resolve<ITypePersistence<ICharacterManifest>>(),
            Container.Resolve<ICharacterAssetFactory>(),
            Container.Resolve<IPackageDownloader<ICharacterMeta>>(),
            Container.Resolve<ITypePersistence<ITemplateManifest>>(),
            Container.Resolve<ITemplateAssetFactory>(),
            Container.Resolve<IPackageDownloader<ITemplateMeta>>(),
            Container.Resolve<ITypePersistence<IManifest<IReviewItemMeta>>>(),
            Container.Resolve<ITypePersistence<IPackageManifest<IProductMeta>>>(),
            new CryptorFactory(),
            Container.Resolve<Zaldaren.IO.IStreamContainerFactory>(),
            Container.Resolve<IFileSystem>(),
            Container.Resolve<ISubscriptionStateProvider>(),
            Container.Resolve<IThumbnailDownloader>()));

    [Obsolete("Backwards-compat for legacy remoting only")]
    public static ICharacterFactory GetCharacterFactory(IClientInfo clientInfo)
    {
        // If another thread adds the same client at the same moment, GetOrAdd may run this builder
        // more than once. Only one result is stored and returned, and the extra factory is
        // dropped. If the shared subscription factory throws while being built, its Lazy keeps the
        // exception and rethrows it on every later call.
        return CharacterFactories.Value.GetOrAdd(clientInfo, key =>
            subscriptionFactory.Value.CreateCharacterFactory(
                clientInfo.CultureInfo, Container.Resolve<SupportedCultures>()));
    }

    [Obsolete("Backwards-compat for legacy remoting only")]
    public static ITemplateFactory GetTemplateFactory(IClientInfo clientInfo)
    {
        // Unlike the character factory, this one also takes the client's product, so clients that
        // differ only in product get separate template factories.
        return TemplateFactories.Value.GetOrAdd(clientInfo, key =>
            subscriptionFactory.Value.CreateTemplateFactory(
                clientInfo.Product, clientInfo.CultureInfo, Container.Resolve<SupportedCultures>()));
    }

    [Obsolete("Backwards-compat for legacy remoting only")]
    public static IReviewItemFactory GetReviewItemFactory(IClientInfo clientInfo)
    {
        // The publisher delegate resolves its services from the container each time it is invoked,
        // not once per client. The ReviewItems-keyed synchronizer is resolved once for the
        // publisher and again for the factory itself.
        return ReviewItemFactories.Value.GetOrAdd(clientInfo, key => new CompatibleReviewItemFactory(
            Container.Resolve<IManifestDataProvider<IReviewItemMeta>>(),
            Container.Resolve<IReviewItemMetaRenderer>(), product => new ReviewItemPublisher(clientInfo.Product,
                Container.Resolve<IReviewItemPublishClient>(),
                Container.Resolve<IReviewItemStackPublishClient>(),
                Container.Resolve<IReviewBackupManager>(),
                new FileInfoFactory(),
                Container.Resolve<IReviewItemUploadProgressFactory>(),
                Container.ResolveKeyed<ISynchronizer>(SynchronizerKeys.ReviewItems),
                Container.Resolve<Func<ISynchronizer, IRetryingSynchronizer>>(),
                Container.Resolve<Zaldaren.ThreeSixty.Core.Internal.ISignIn>(),
                Container.Resolve<Zaldaren.Configuration.Subscriptions.ISubscriptionChannelInformation>()),
            Container.ResolveKeyed<ISynchronizer>(SynchronizerKeys.ReviewItems),
            clientInfo.Product));
    }

    [Obsolete("Backwards-compat for legacy remoting only")]
    public static IReachFactory GetReachFactory(IClientInfo clientInfo)
    {
        // The publisher receives the client info itself, so each cached reach factory stays bound
        // to the client that created it.
        return ReachFactories.Value.GetOrAdd(clientInfo, key => new ReachFactory(
            new ReachPublisher(Container.Resolve<IReachClient>(), key, Container.Resolve<Serilog.ILogger>())));
    }

    [Obsolete("Backwards-compat for legacy remoting only")]
    public static IProductFactory GetProductFactory(IClientInfo clientInfo)
    {
        // The Lazy is read straight away, so the product library is resolved when this client's
        // factory is first built. The localizer uses the shared subscription factory's product
        // manifest data, which builds that factory if it does not exist yet.
        return ProductFactories.Value.GetOrAdd(clientInfo, key => new ProductFactory(
            new Lazy<IProductLibrary>(() => Container.Resolve<IProductLibrary>()).Value,
            //Use the global localizer instead of getting the one from the package manifest data provider!
            SubscriptionFactory.CreateLocalizer(clientInfo.CultureInfo, Container.Resolve<SupportedCultures>(), subscriptionFactory.Value.ProductManifestDataProvider)));
    }

    /// <summary>
    /// Each cache is created on first access. Entries are never removed, so every distinct client
    /// seen stays in memory for the life of the process.
    /// </summary>
    private static readonly Lazy<ConcurrentDictionary<IClientInfo, ICharacterFactory>> CharacterFactories =
        new(() => new ConcurrentDictionary<IClientInfo, ICharacterFactory>());

    private static readonly Lazy<ConcurrentDictionary<IClientInfo, ITemplateFactory>> TemplateFactories =
        new(() => new ConcurrentDictionary<IClientInfo, ITemplateFactory>());

    private static readonly Lazy<ConcurrentDictionary<IClientInfo, IReviewItemFactory>> ReviewItemFactories =
        new(() => new ConcurrentDictionary<IClientInfo, IReviewItemFactory>());

    private static readonly Lazy<ConcurrentDictionary<IClientInfo, IReachFactory>> ReachFactories =
        new(() => new ConcurrentDictionary<IClientInfo, IReachFactory>());

    private static readonly Lazy<ConcurrentDictionary<IClientInfo, IProductFactory>> ProductFactories =
        new(() => new ConcurrentDictionary<IClientInfo, IProductFactory>());
}
