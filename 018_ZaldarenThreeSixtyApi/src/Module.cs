/*
 * Registers the API layer's HTTP plumbing and service clients with an Autofac container when the
 * module is loaded. Two HTTP client factories differ only in response timeout: one reads it from
 * IHttpConfiguration and the other never times out. Each feeds its own Client, and an
 * OIDC-authenticated client sits alongside them. Higher-level clients (downloaders, uploaders,
 * JSON and upload clients) choose among these low-level clients through keyed parameters. Most
 * registrations are singletons, so each key yields one shared instance for the container's
 * lifetime.
 */
using System;
using System.Threading;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Ioc;
using Zaldaren.ThreeSixty.Api.Internal;
using Zaldaren.ThreeSixty.Api.Internal.Clients;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using Autofac.Core;

namespace Zaldaren.ThreeSixty.Api
{
    public sealed class Module : Autofac.Module
    {
        /// <summary>
        /// Each prefix goes to a separate YurlUploadClient registration. A TypedParameter of string
        /// fills every string-typed constructor parameter of that client.
        /// </summary>
        private const string ReviewYurlKeyPrefix = "review/uploads";
        private const string TeamSlidesYurlKeyPrefix = "team-slides/uploads";
        private const string LiftYurlKeyPrefix = "lift/uploads";

        protected override void Load(ContainerBuilder builder)
        {
            // The base Autofac.Module.Load registers nothing itself, but calling it keeps any
            // behaviour added further up the hierarchy.
            base.Load(builder);

            builder.RegisterType<ApiUris>().AsImplementedInterfaces().SingleInstance();
            // The timeout is matched by parameter type (TimeSpan?) and read from
            // IHttpConfiguration when the singleton is first built. Changing the configuration
            // later does not affect this instance. Both factories are exposed unkeyed as
            // IHttpClientFactory, and Autofac hands out the last registration for unkeyed
            // resolves, which is the no-timeout factory below.
            builder.RegisterType<HttpClientFactory>()
                .WithParameter((pi, _) => pi.ParameterType == typeof(TimeSpan?), (_, ctx) => ctx.Resolve<IHttpConfiguration>().ResponseTimeout)
                .As<IHttpClientFactory>()
                .Keyed<IHttpClientFactory>(ClientKeys.Main)
                .SingleInstance();
            // Timeout.InfiniteTimeSpan disables the response timeout. The NoResponseTimeout client
            // built on it serves the Uploader, whose transfers may outlast the configured limit.
            builder.RegisterType<HttpClientFactory>()
                .WithParameter(new TypedParameter(typeof(TimeSpan?), Timeout.InfiniteTimeSpan))
                .As<IHttpClientFactory>()
                .Keyed<IHttpClientFactory>(ClientKeys.NoResponseTimeout)
                .SingleInstance();
            builder.RegisterType<HttpResponseParser>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<HttpClientExceptionParser>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<YurlUploaderFactory>().AsImplementedInterfaces().SingleInstance();
            // Only this Main client is exposed as IDiagnosticClient, so diagnostics always go
            // through the timeout-bounded factory.
            builder.RegisterType<Client>()
                .WithKeyedParameter(typeof(IHttpClientFactory), ClientKeys.Main)
                .As<IClient>()
                .Keyed<IClient>(ClientKeys.Main)
                .As<IDiagnosticClient>()
                .SingleInstance();
            builder.RegisterType<Client>()
                .WithKeyedParameter(typeof(IHttpClientFactory), ClientKeys.NoResponseTimeout)
                .As<IClient>()
                .Keyed<IClient>(ClientKeys.NoResponseTimeout)
                .SingleInstance();
            // Uses the same type-matched timeout lookup as the Main factory. It is registered only
            // as itself, so consumers must ask for the concrete type.
            builder.RegisterType<OidcHttpClientFactory>()
                .WithParameter((pi, _) => pi.ParameterType == typeof(TimeSpan?), (_, ctx) => ctx.Resolve<IHttpConfiguration>().ResponseTimeout)
                .AsSelf().SingleInstance();
            builder.RegisterType<RefreshTokenHandlerFactory>().AsSelf().SingleInstance();
            // Built by a lambda instead of by reflection, so only the RefreshTokenHandlerFactory
            // argument is injected. The registration exposes just the concrete type.
            builder.Register(c => new AiConnectLongRunningOidcHttpClientFactory(c.Resolve<RefreshTokenHandlerFactory>())).SingleInstance();
            // This is the last unkeyed IClient registration, so any constructor taking a plain
            // IClient without a keyed parameter receives this OIDC client, not Main.
            builder.RegisterType<OidcAuthenticatedClient>()
                .AsSelf()
                .As<IAuthenticatedClient>()
                .As<IClient>()
                .Keyed<IClient>(ClientKeys.OidcAuthenticatedClient)
                .SingleInstance();
            builder.RegisterType<Zaldaren.ThreeSixty.Api.Internal.Clients.DiagnosticsClient>().AsImplementedInterfaces().SingleInstance();

            // Pinned to Main so status checks use the configured timeout and the unauthenticated
            // client.
            builder.RegisterType<StatusClient>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.Main)
                .AsImplementedInterfaces()
                .SingleInstance();

            // Registered as itself only. Anything needing it must depend on the concrete
            // DownloadRequestPolicy.
            builder.RegisterType<DownloadRequestPolicy>().SingleInstance();
            // One singleton answers both the Main and Unauthenticated keys, so resolving either
            // key returns the same object.
            builder.RegisterType<Downloader>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.Main)
                .As<IDownloader>().Keyed<IDownloader>(DownloaderKeys.Main).Keyed<IDownloader>(DownloaderKeys.Unauthenticated)
                .SingleInstance();
            // Registered after the Main downloader, so an unkeyed IDownloader resolves to this
            // authenticated one. The OidcAuthenticatedClient and Authenticated keys share one
            // instance.
            builder.RegisterType<Downloader>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.OidcAuthenticatedClient)
                .As<IDownloader>().Keyed<IDownloader>(DownloaderKeys.OidcAuthenticatedClient).Keyed<IDownloader>(DownloaderKeys.Authenticated)
                .SingleInstance();

            // Uploader is the only consumer shown of the NoResponseTimeout client.
            builder.RegisterType<Uploader>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.NoResponseTimeout)
                .As<IUploader>()
                .SingleInstance();

            // Avatars are fetched with the unauthenticated Main downloader.
            builder.RegisterType<AvatarClient>().WithKeyedParameter(typeof(IDownloader), DownloaderKeys.Main)
                .AsImplementedInterfaces()
                .SingleInstance();

            // The three keyed JsonClient registrations differ only in the VersionedUri they
            // receive. The serializer lambda runs once per singleton, because the instance is
            // cached after the first resolve.
            builder.RegisterType<JsonClient>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.OidcAuthenticatedClient)
                .WithParameter(new ResolvedParameter((pi, _) => pi.ParameterType == typeof(ISerializer), (_, _) => new Zaldaren.IO.RubyCaseJsonConvertSerializer()))
                .WithParameter(new ResolvedParameter((pi, _) => pi.ParameterType == typeof(VersionedUri), (_, ctx) => ctx.Resolve<IApiUris>().ContentLibraryCharacters))
                .As<IJsonClient>().Keyed<IJsonClient>(JsonClientKeys.ContentLibraryCharacters)
                .SingleInstance();
            builder.RegisterType<JsonClient>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.OidcAuthenticatedClient)
                .WithParameter(new ResolvedParameter((pi, _) => pi.ParameterType == typeof(ISerializer), (_, _) => new Zaldaren.IO.RubyCaseJsonConvertSerializer()))
                .WithParameter(new ResolvedParameter((pi, _) => pi.ParameterType == typeof(VersionedUri), (_, ctx) => ctx.Resolve<IApiUris>().ContentLibraryTemplates))
                .As<IJsonClient>().Keyed<IJsonClient>(JsonClientKeys.ContentLibraryTemplates)
                .SingleInstance();
            builder.RegisterType<JsonClient>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.OidcAuthenticatedClient)
                .WithParameter(new ResolvedParameter((pi, _) => pi.ParameterType == typeof(ISerializer), (_, _) => new Zaldaren.IO.RubyCaseJsonConvertSerializer()))
                .WithParameter(new ResolvedParameter((pi, _) => pi.ParameterType == typeof(VersionedUri), (_, ctx) => ctx.Resolve<IApiUris>().ReviewItems))
                .As<IJsonClient>().Keyed<IJsonClient>(JsonClientKeys.ReviewItems)
                .SingleInstance();

            // No lifetime is given, so Autofac creates a new VersionedApiEndpoint for every
            // dependency that asks for one.
            builder.RegisterType<VersionedApiEndpoint>().AsImplementedInterfaces().AsSelf();

            // Each upload key gets its own singleton. ReviewItemPublish, for example, writes under
            // review/uploads.
            builder.RegisterType<YurlUploadClient>()
                .WithParameter(new TypedParameter(typeof(string), ReviewYurlKeyPrefix))
                .As<IUploadClient>().Keyed<IUploadClient>(UploadClientKeys.ReviewItemPublish)
                .SingleInstance();
            builder.RegisterType<YurlUploadClient>()
                .WithParameter(new TypedParameter(typeof(string), TeamSlidesYurlKeyPrefix))
                .As<IUploadClient>().Keyed<IUploadClient>(UploadClientKeys.TeamSlidesPublish)
                .SingleInstance();
            builder.RegisterType<YurlUploadClient>()
                .WithParameter(new TypedParameter(typeof(string), LiftYurlKeyPrefix))
                .As<IUploadClient>().Keyed<IUploadClient>(UploadClientKeys.LiftPublish)
                .SingleInstance();

            // Instance-per-dependency: each consumer gets its own Md5Calculator.
            builder.RegisterType<Md5Calculator>().AsImplementedInterfaces();

            // The review publish client is tied to the review-prefixed uploader. Swapping the key
            // would place uploads under another prefix.
            builder.RegisterType<ReviewItemPublishClient>()
                .WithKeyedParameter(typeof(IUploadClient), UploadClientKeys.ReviewItemPublish)
                .AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<PublishTrackingClient>()
                .AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<ReviewItemStackPublishClient>()
                .AsImplementedInterfaces().SingleInstance();

            // Not a singleton, so every resolve builds two fresh JsonClients. The first uses the
            // authenticated client with Products and the second uses Main with ProductsStable.
            // Their order as arguments to JsonClientWithFallback is significant.
            builder.Register(ctx =>
                {
                    var serializer = new Zaldaren.IO.RubyCaseJsonConvertSerializer();
                    var apiUris = ctx.Resolve<IApiUris>();

                    // IAuthenticatedClient resolves to the OidcAuthenticatedClient singleton, the
                    // only type registered under that interface.
                    var experimentalClient = new JsonClient(ctx.Resolve<IAuthenticatedClient>(), serializer, apiUris.Products);
                    var mainClient = new JsonClient(ctx.ResolveKeyed<IClient>(ClientKeys.Main), serializer, apiUris.ProductsStable);
                    return new JsonClientWithFallback(experimentalClient, mainClient);
                })
                .As<IJsonClient>().Keyed<IJsonClient>(JsonClientKeys.ProductsWithFallback);

            // VersionStatusClient is reachable as itself or as the Maintenance-keyed
            // IJsonClient<string>, and both share one instance.
            builder.RegisterType<VersionStatusClient>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.Main)
                .AsSelf()
                .As<IJsonClient<string>>().Keyed<IJsonClient<string>>(JsonClientKeys.Maintenance)
                .SingleInstance();

            // JsonClient implements IJsonClient, and this is the last unkeyed IJsonClient
            // registration. A plain IJsonClient dependency therefore gets a new, non-singleton
            // JsonClient from here, not the fallback or keyed ones.
            builder.RegisterType<JsonClient>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.OidcAuthenticatedClient)
                .AsImplementedInterfaces();

            // Also instance-per-dependency, bound to the OIDC client like the other JSON clients.
            builder.RegisterType<JsonClient<string, string>>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.OidcAuthenticatedClient)
                .AsImplementedInterfaces();

            builder.RegisterType<StockMediaClient>().AsImplementedInterfaces().SingleInstance();

            // The URI is read once, when the factory parameter is resolved, and the Func returns
            // that captured value every time it is called. Since the client is a singleton, the
            // URI is fixed for the container's lifetime.
            builder.RegisterType<DescribeVoicesClient>()
                .WithParameter((pi, _) => pi.ParameterType == typeof(Func<VersionedUri>),
                    (_, ctx) =>
                    {
                        var uri = ctx.Resolve<IApiUris>().DescribeVoices;
                        return new Func<VersionedUri>(() => uri);
                    })
                .As<IDescribeVoicesClient>().Keyed<IDescribeVoicesClient>(DescribeVoicesClientKeys.Main)
                .SingleInstance();

            // Same pattern as the Main voices client but captures DescribeAllVoices. Being
            // registered later, it is what an unkeyed IDescribeVoicesClient resolves to.
            builder.RegisterType<DescribeVoicesClient>()
                .WithParameter((pi, _) => pi.ParameterType == typeof(Func<VersionedUri>),
                    (_, ctx) =>
                    {
                        var uri = ctx.Resolve<IApiUris>().DescribeAllVoices;
                        return new Func<VersionedUri>(() => uri);
                    })
                .As<IDescribeVoicesClient>().Keyed<IDescribeVoicesClient>(DescribeVoicesClientKeys.All)
                .SingleInstance();

            builder.RegisterType<PathHelperService>().As<IPathHelper>().SingleInstance();
            // Speech synthesis downloads through the authenticated downloader.
            builder.RegisterType<SynthesizeSpeechClient>()
                .WithKeyedParameter(typeof(IDownloader), DownloaderKeys.OidcAuthenticatedClient)
                .As<ISynthesizeSpeechClient>()
                .SingleInstance();

            builder.RegisterType<AuthenticatedPingbackClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<Zaldaren.ThreeSixty.Api.Internal.Clients.SubscriptionClient>().As<ISubscriptionClient>().SingleInstance();
            builder.RegisterType<Zaldaren.ThreeSixty.Api.Internal.Clients.SubscriptionUsersClient>().As<ISubscriptionUsersClient>().SingleInstance();
            // Certificate checks use the Main client, with the configured timeout and no OIDC.
            builder.RegisterType<ValidCertificatesClient>()
                .WithKeyedParameter(typeof(IClient), ClientKeys.Main)
                .AsImplementedInterfaces()
                .SingleInstance();

            // These clients take whatever their constructors request without keyed overrides, so
            // any plain IClient or IDownloader they need resolves to the authenticated defaults
            // above.
            builder.RegisterType<ReachClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<Translator>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<AiConnectClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<CloudManagerClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<AssetLibraryUnwatermarkClient>().AsImplementedInterfaces().SingleInstance();
            // ChatHelper has no lifetime call, so each dependent gets its own instance.
            builder.RegisterType<ChatHelper>().AsImplementedInterfaces();
            builder.RegisterType<OrcaClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<NovaCreditStatusClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<SharedLabsClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<LocalizationBillingDecisionClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<ReviewTranslationsClient>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<GrowthClient>().AsImplementedInterfaces().SingleInstance();
            // Global team-slide files are fetched with the authenticated downloader.
            builder.RegisterType<TeamSlidesGlobalFilesClient>()
                .WithKeyedParameter(typeof(IDownloader), DownloaderKeys.OidcAuthenticatedClient)
                .As<ITeamSlidesGlobalFilesClient>()
                .SingleInstance();
        }
    }
}
