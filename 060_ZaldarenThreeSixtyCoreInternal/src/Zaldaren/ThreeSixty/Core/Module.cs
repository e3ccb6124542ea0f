/*
 * Wires the core services into an Autofac container. It first loads the http configuration
 * section, or a default one, then registers it and also publishes it through a static field.
 * Storage is split across three location keys, LocalAppData, Persistent and Temporary. Path
 * settings, workspaces, file-system persistences and their consumers are chained by keyed
 * parameters rather than by type alone. Most synchronizers are registered under synchronizer keys
 * and pulled into persistence wrappers, publishers and two auto-activated schedulers that run them
 * on sign-in and on a timer. Several components are auto-activated or carry OnActivated hooks, so
 * building the container already creates them and runs their initializers.
 */
using Autofac.Features.AttributeFilters;
using Zaldaren.Configuration;
using System.Linq;
using System.Reactive.Linq;
using Zaldaren.Ioc;
using Autofac;

namespace Zaldaren.ThreeSixty.Core
{
    /// <summary>
    /// Autofac module; Autofac calls Load while the container is being built, and every
    /// registration below takes effect only in that container.
    /// </summary>
    public class Module : Autofac.Module
    {
        /// <summary>
        /// Registrations are only recorded here; no component is constructed until the container is
        /// built, and then only the AutoActivate ones are created right away, with the rest waiting
        /// for their first resolve.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            // The as-cast yields null when the section is missing or has another type, and the ??
            // then falls back to a default-constructed section, so the rest of Load always works
            // with a non-null configuration object.
            var context = System.Configuration.ConfigurationManager.GetSection("http") as Zaldaren.ThreeSixty.Core.Internal.HttpConfigurationSection ?? new Zaldaren.ThreeSixty.Core.Internal.HttpConfigurationSection();
            // Registered as an existing instance, so every interface the section implements
            // resolves to this same object.
            builder.RegisterInstance(context).AsImplementedInterfaces();
            // The same object also goes into a static field, so code that reads the configuration
            // without the container sees exactly what the container hands out; both paths stay in
            // step only because they point at this one instance.
            Zaldaren.ThreeSixty.Core.Internal.Instances.HttpConfiguration = context;

            // Registered as its concrete type as well as by its interfaces because the SignInBase
            // activation hook below resolves it by the concrete type.
            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.IdentificationUpdater>().AsSelf().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<Zaldaren.ErrorReporting.BackgroundServiceErrorReportAbortDialog>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<Zaldaren.ErrorReporting.BackgroundServiceErrorReportView>().AsImplementedInterfaces().SingleInstance();

            // The 360 JSON form (ruby-cased names), for the network environment messages and the
            // JSON clients that take the serializer from the container.
            builder.RegisterType<Zaldaren.IO.RubyCaseJsonConvertSerializer>().As<Zaldaren.IO.ISerializer>().SingleInstance();

            // AutoActivate makes the container create this singleton when it is built, instead of
            // waiting for the first consumer to resolve it.
            builder.RegisterType<Zaldaren.ThreeSixty.Model.NetworkEnvironmentObservable>().AsImplementedInterfaces().SingleInstance().AutoActivate();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.NetworkEnvironmentSettingsFactory>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.RequestConfiguration>().AsImplementedInterfaces().SingleInstance();

            // Also auto-activated, so the toggles exist from container build and the synchronizers
            // that resolve IServiceToggles share this one instance.
            builder.RegisterType<Zaldaren.ThreeSixty.Model.ServiceToggles>().AsImplementedInterfaces().SingleInstance().AutoActivate();

            builder.RegisterType<Zaldaren.Diagnostics.SystemNetworkLogging>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<Zaldaren.ErrorReporting.WinFormsApplicationExceptions>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ServiceProblemSimulator>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ServiceOriginatedNotifier>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Model.SessionObservable>().AsImplementedInterfaces().AsSelf().SingleInstance();

            // Registered only as its own type and auto-activated; nothing in this module resolves
            // it, so build-time activation is what brings it into being.
            builder.RegisterType<Zaldaren.ThreeSixty.Model.LaunchDarklySessionDataUpdater>().SingleInstance().AutoActivate();

            // Registered both as the plain path-settings service and under the LocalAppData key;
            // the keyed entry is the one the LocalAppData workspace below asks for.
            builder
                .RegisterType<ThreeSixtyWorkspacePathSettings>()
                .As<Zaldaren.ThreeSixty.Core.Internal.IWorkspacePathSettings>()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.IWorkspacePathSettings>(LocationKeys.LocalAppData)
                .SingleInstance();

            // The workspace receives the path settings by key; without WithKeyedParameter its
            // constructor would get whatever an unkeyed IWorkspacePathSettings resolve returns.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.LocalAppDataDirectoryWorkspace>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.IWorkspacePathSettings), LocationKeys.LocalAppData)
                .As<Zaldaren.ThreeSixty.Core.Internal.IWorkspace>()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.IWorkspace>(LocationKeys.LocalAppData)
                .SingleInstance();

            // This completes the LocalAppData chain: path settings, then workspace, then
            // persistence, each link a keyed parameter, so giving one link the key of another
            // location routes its data to that location instead.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.FileSystemPersistence>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.IWorkspace), LocationKeys.LocalAppData)
                .As<Zaldaren.ThreeSixty.Model.IPersistence>()
                .Keyed<Zaldaren.ThreeSixty.Model.IPersistence>(LocationKeys.LocalAppData)
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TaskFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Same workspace type as the LocalAppData one, but a separate singleton under the
            // Persistent key and with no keyed path-settings parameter, so its
            // IWorkspacePathSettings comes from ordinary unkeyed resolution.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.LocalAppDataDirectoryWorkspace>()
                .As<Zaldaren.ThreeSixty.Core.Internal.IWorkspace>()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.IWorkspace>(LocationKeys.Persistent)
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.FileSystemWorkspaceCleaner>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // IWorkspace now has three plain registrations (LocalAppData, Persistent, Temporary);
            // Autofac gives an unkeyed resolve the last one registered, which within this module
            // is this Temporary workspace, so reordering these blocks changes what unkeyed
            // consumers get.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TempDirectoryWorkspace>()
                .As<Zaldaren.ThreeSixty.Core.Internal.IWorkspace>()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.IWorkspace>(LocationKeys.Temporary)
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ContainerNamesWrapper>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // AsImplementedInterfaces already exposes the interfaces the logger implements; the
            // explicit As names IDiagnosticsLogger directly, and every service listed shares the
            // one singleton.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.DiagnosticLogger>()
                .AsImplementedInterfaces()
                .As<Zaldaren.ThreeSixty.Model.IDiagnosticsLogger>()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.PersistencePathFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The Persistent and Temporary persistences mirror the LocalAppData one above, each
            // tied by key to the workspace of the same location.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.FileSystemPersistence>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.IWorkspace), LocationKeys.Persistent)
                .As<Zaldaren.ThreeSixty.Model.IPersistence>()
                .Keyed<Zaldaren.ThreeSixty.Model.IPersistence>(LocationKeys.Persistent)
                .SingleInstance();

            // As with IWorkspace, this is the last plain IPersistence registration in this module,
            // so an unkeyed IPersistence resolves to the Temporary store unless a consumer names a
            // key.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.FileSystemPersistence>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.IWorkspace), LocationKeys.Temporary)
                .As<Zaldaren.ThreeSixty.Model.IPersistence>()
                .Keyed<Zaldaren.ThreeSixty.Model.IPersistence>(LocationKeys.Temporary)
                .SingleInstance();

            builder
                .RegisterType<CryptorFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // No SingleInstance, so Autofac's default builds a new MachineId on every resolve; the
            // comparer below behaves the same way.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.MachineId>()
                .AsImplementedInterfaces();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.MachineIdComparer>()
                .AsImplementedInterfaces();

            // Registered only as its concrete type and fed the LocalAppData persistence; its one
            // consumer in this module is the parameter rule on SecureSignInPersistence.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.SignInPersistence>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Model.IPersistence), LocationKeys.LocalAppData)
                .AsSelf()
                .SingleInstance();

            // The first lambda selects the constructor parameter of type ISignInPersistence and
            // the second fills it with the concrete SignInPersistence above; without this rule
            // Autofac would resolve ISignInPersistence by interface instead.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.SecureSignInPersistence>()
                .WithParameter((pi, _) => pi.ParameterType == typeof(Zaldaren.ThreeSixty.Core.Internal.ISignInPersistence), (_, ctx) => ctx.Resolve<Zaldaren.ThreeSixty.Core.Internal.SignInPersistence>())
                .AsImplementedInterfaces()
                .SingleInstance();

            // New instance per resolve, reachable only by its concrete type.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TokenUtilityClient>()
                .AsSelf();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.LastRunTimeReference>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.OfflineValidator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Exposed both by concrete type and by its interfaces; every one of those services
            // returns the same singleton.
            builder
                .RegisterType<SupportedCultures>()
                .AsSelf()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ChecksumCalculator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.Connection>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.JwtValidator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.JwtHelper>()
                .AsSelf()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.Oidc>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.OidcTokenClientFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Because the manager is a singleton, OnActivated runs once: right after construction
            // it resolves the IInitializable for the manager interface and passes it the new
            // instance. If no such service is registered, that resolve throws and the first
            // resolve of the manager fails with it.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.NetworkEnvironmentManager>()
                .AsImplementedInterfaces()
                .SingleInstance()
                .OnActivated(args => args.Context.Resolve<Zaldaren.Model.IInitializable<Zaldaren.ThreeSixty.Model.INetworkEnvironmentManager>>().Initialize(args.Instance));

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.IdentityModelDiscoveryClient>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.DiscoveryClient>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.SubscriptionFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.SubscriptionVerifier>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The explicit As repeats ISignIn next to AsImplementedInterfaces; both services
            // return the same singleton.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.SignIn>()
                .AsImplementedInterfaces()
                .As<Zaldaren.ThreeSixty.Core.Internal.ISignIn>()
                .SingleInstance();

            // Exposed only as ISignOut; unlike most registrations here it does not also add its
            // other interfaces.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.SignOut>()
                .As<Zaldaren.ThreeSixty.Core.Internal.ISignOut>()
                .SingleInstance();

            // AutoActivate together with OnActivated means that building the container creates
            // SignInBase and immediately runs the initializers in the hook below.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.SignInBase>()
                .AsImplementedInterfaces()
                .SingleInstance()
                .AutoActivate()
                .OnActivated(args =>
                {
                    // Resolving IEnumerable yields every registered IInitializable<ISignIn>, and
                    // each is initialized with the same instance; when none are registered the
                    // sequence is empty and the loop simply does nothing.
                    foreach (var x in args.Context.Resolve<System.Collections.Generic.IEnumerable<Zaldaren.Model.IInitializable<Zaldaren.ThreeSixty.Model.ISignIn>>>())
                    {
                        x.Initialize(args.Instance);
                    }

                    // IdentificationUpdater is initialized only after all the enumerated
                    // initializers, through the concrete-type registration made at the top of
                    // Load.
                    args.Context.Resolve<Zaldaren.ThreeSixty.Core.Internal.IdentificationUpdater>().Initialize(args.Instance);
                });
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.StockMediaSearcher>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // WithAttributeFiltering lets constructor parameters marked with a key-filter
            // attribute be resolved by that key; without it such attributes are ignored and the
            // plain service is injected.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TextToSpeech>()
                .AsImplementedInterfaces()
                .WithAttributeFiltering()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ReviewTranslations>()
                .AsImplementedInterfaces()
                .SingleInstance();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.Team>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Backups upload through the team slides upload client. Lift files use the Lift
            // client instead.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.Backups>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Api.IUploadClient), UploadClientKeys.TeamSlidesPublish)
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TeamMedia.TeamMediaStub>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ProfileFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.DeploymentManager>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.AuthenticatedPingback>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ApiUriConfigurations>()
                .AsImplementedInterfaces()
                .SingleInstance();
            
            // Each manifest persistence is also registered explicitly as its closed
            // ITypePersistence type, which is the exact generic service the synchronizers further
            // down resolve.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.CharacterManifestPersistence>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .As<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Model.ICharacterManifest>>()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TemplateManifestPersistence>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .As<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Model.ITemplateManifest>>()
                .SingleInstance();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ReviewItemManifestPersistence>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .As<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Model.IManifest<Zaldaren.ThreeSixty.Model.IReviewItemMeta>>>()
                .SingleInstance();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ProductManifestPersistence>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .As<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Model.IPackageManifest<Zaldaren.ThreeSixty.Model.IProductMeta>>>()
                .SingleInstance();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TeamTemplatesPersistence>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .As<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Core.Internal.IVersionedEnumerable<Zaldaren.ThreeSixty.Core.Internal.ITeamTemplate>>>()
                .SingleInstance();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TeamFoldersPersistence>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .As<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Core.Internal.IVersionedEnumerable<Zaldaren.ThreeSixty.Core.Internal.ITeamFolder>>>()
                .SingleInstance();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.NotificationsPersistence>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .As<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Core.Internal.INotificationManifest>>()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.AssetFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Attribute filtering lets the selector receive keyed dependencies chosen by
            // attributes on its constructor parameters.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.DownloaderSelector>()
                .WithAttributeFiltering()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Three IApiAssetDownloadFactory singletons exist, this Persistent one, the Temporary
            // one next and the consolidated one. Only the key tells them apart, and within this
            // module the consolidated one is the last plain registration.
            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ApiAssetDownloadFactory>()
                .WithLocalAppDataPersistence()
                .As<Zaldaren.ThreeSixty.Core.Internal.IApiAssetDownloadFactory>()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.IApiAssetDownloadFactory>(LocationKeys.Persistent)
                .SingleInstance();

            // Parameters are matched by constructor parameter name: defaultPersistence gets the
            // Temporary store and permanentPersistence the Persistent one. Renaming either
            // parameter in the constructor stops the rule from matching, and that argument then
            // falls back to ordinary resolution.
            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ApiAssetDownloadFactory>()
                .WithParameter((pi, ctx) => pi.Name == "defaultPersistence", (pi, ctx) => ctx.ResolveKeyed<Zaldaren.ThreeSixty.Model.IPersistence>(LocationKeys.Temporary))
                .WithParameter((pi, ctx) => pi.Name == "permanentPersistence", (pi, ctx) => ctx.ResolveKeyed<Zaldaren.ThreeSixty.Model.IPersistence>(LocationKeys.Persistent))
                .As<Zaldaren.ThreeSixty.Core.Internal.IApiAssetDownloadFactory>()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.IApiAssetDownloadFactory>(LocationKeys.Temporary)
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.AssetDownloaderFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The consolidated factory takes its own keyed dependencies through attribute
            // filtering and is published under the LocalAppDataConsolidated key that the
            // downloader below asks for.
            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ConsolidatedApiAssetDownloadFactory>()
                .WithAttributeFiltering()
                .As<Zaldaren.ThreeSixty.Core.Internal.IApiAssetDownloadFactory>()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.IApiAssetDownloadFactory>(AssetFactoryKeys.LocalAppDataConsolidated)
                .SingleInstance();

            // The dictionary is built once, here at registration, and passed as a typed parameter:
            // Media, FinalImages, Resources and TeamSlideVideos map to 3, Layouts to 1. The
            // singleton downloader holds this same object for its whole lifetime.
            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ConsolidatedAssetDownloader>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.IApiAssetDownloadFactory), AssetFactoryKeys.LocalAppDataConsolidated)
                .WithParameter(new TypedParameter(typeof(System.Collections.Generic.IDictionary<Zaldaren.ThreeSixty.Model.DownloadableAssetType, int>), new System.Collections.Generic.Dictionary<Zaldaren.ThreeSixty.Model.DownloadableAssetType, int> { { Zaldaren.ThreeSixty.Model.DownloadableAssetType.Media, 3 }, { Zaldaren.ThreeSixty.Model.DownloadableAssetType.FinalImages, 3 }, { Zaldaren.ThreeSixty.Model.DownloadableAssetType.Resources, 3 }, { Zaldaren.ThreeSixty.Model.DownloadableAssetType.Layouts, 1 }, { Zaldaren.ThreeSixty.Model.DownloadableAssetType.TeamSlideVideos, 3 } }))
                .As<Zaldaren.ThreeSixty.Core.Internal.IAssetDownloader>()
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ThumbnailDownloader>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.AssetResizer>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .SingleInstance();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.AssetSynchronizer>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The synchronizer factory is the one the team-slides list synchronizers below resolve
            // to build their per-list child synchronizers.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.SynchronizerFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.CharacterAssetFactory>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TemplateAssetFactory>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ReviewItemAssetFactory>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TeamTemplatesAssetFactory>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.Review.BackupPersistence>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.Review.TeamSlidesBackupExecution>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.Review.ReviewBackupManager>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.RemoteFeatureSynchronizer>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Keyed as the Notifications synchronizer, which the Notifications component below
            // receives by that key.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.NotificationManifestSynchronizer>()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.ISynchronizer>(SynchronizerKeys.Notifications)
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TemplatesSynchronizer>()
                .AsSelf();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.CharactersSynchronizer>()
                .AsSelf();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ReviewItemsSynchronizer>()
                .AsSelf();

            // One delegate registration exposed under two keyed services, ISynchronizer and
            // IPartialSynchronizer, so both keys return the same singleton.
            builder
                .Register(ctx =>
                {
                    // The factory is resolved here and captured, because the ctx handed to a
                    // Register delegate must not be used from lambdas that run after the delegate
                    // returns.
                    var factory = ctx.Resolve<Zaldaren.ThreeSixty.Core.Internal.ISynchronizerFactory>();
                    // For folders the child synchronizer ignores its input and always returns
                    // factory.CreateNull(), and the second predicate is true for every list. The
                    // toggle predicate reads IsTeamSlidesEnabled. The serializer is a fresh
                    // RubyCaseJsonConvertSerializer, not the container's ISerializer.
                    return new Zaldaren.ThreeSixty.Core.Internal.VersionedListSynchronizer<Zaldaren.ThreeSixty.Core.Internal.ITeamFolder, Zaldaren.ThreeSixty.Core.Internal.TeamFolder>(_ => factory.CreateNull(), ctx.Resolve<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Core.Internal.IVersionedEnumerable<Zaldaren.ThreeSixty.Core.Internal.ITeamFolder>>>(), ctx.Resolve<Zaldaren.ThreeSixty.Api.IApiUris>().TeamSlidesFolders, ctx.Resolve<System.Func<Zaldaren.ThreeSixty.Model.VersionedUri, Zaldaren.ThreeSixty.Api.IVersionedApiEndpoint>>(), new Zaldaren.IO.RubyCaseJsonConvertSerializer(), ctx.Resolve<Zaldaren.ThreeSixty.Model.IServiceToggles>(), _ => true, toggles => toggles.IsTeamSlidesEnabled);
                }).AsImplementedInterfaces().Keyed<Zaldaren.ThreeSixty.Core.Internal.ISynchronizer>(SynchronizerKeys.TeamSlidesFolders).Keyed<Zaldaren.ThreeSixty.Core.Internal.IPartialSynchronizer>(SynchronizerKeys.TeamSlidesFolders)
                .SingleInstance();

            // Same shape as the folders registration: one singleton under both the ISynchronizer
            // and IPartialSynchronizer keys for TeamSlidesTemplates.
            builder
                .Register(ctx =>
                {
                    // Both dependencies are resolved eagerly and captured, for the same reason as
                    // in the folders registration.
                    var synchronizerFactory = ctx.Resolve<Zaldaren.ThreeSixty.Core.Internal.ISynchronizerFactory>();
                    var assetFactory = ctx.Resolve<Zaldaren.ThreeSixty.Core.Internal.ITeamTemplatesAssetFactory>();
                    // For templates the child synchronizer is built from the list's Values with
                    // the team-templates asset factory. The predicate is true when any template
                    // has a UserProfile: two templates, one with a profile, give true, and an
                    // empty list gives false.
                    return new Zaldaren.ThreeSixty.Core.Internal.VersionedListSynchronizer<Zaldaren.ThreeSixty.Core.Internal.ITeamTemplate, Zaldaren.ThreeSixty.Core.Internal.TeamTemplate>((Zaldaren.ThreeSixty.Core.Internal.IVersionedEnumerable<Zaldaren.ThreeSixty.Core.Internal.ITeamTemplate> teamTemplates) => synchronizerFactory.Create(teamTemplates.Values, assetFactory), ctx.Resolve<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Core.Internal.IVersionedEnumerable<Zaldaren.ThreeSixty.Core.Internal.ITeamTemplate>>>(), ctx.Resolve<Zaldaren.ThreeSixty.Api.IApiUris>().TeamSlidesTemplates, ctx.Resolve<System.Func<Zaldaren.ThreeSixty.Model.VersionedUri, Zaldaren.ThreeSixty.Api.IVersionedApiEndpoint>>(), new Zaldaren.IO.RubyCaseJsonConvertSerializer(), ctx.Resolve<Zaldaren.ThreeSixty.Model.IServiceToggles>(), (Zaldaren.ThreeSixty.Core.Internal.IVersionedEnumerable<Zaldaren.ThreeSixty.Core.Internal.ITeamTemplate> teamTemplates) => teamTemplates.Values.Any<Zaldaren.ThreeSixty.Core.Internal.ITeamTemplate>((Zaldaren.ThreeSixty.Core.Internal.ITeamTemplate template) => template.UserProfile != null), toggles => toggles.IsTeamSlidesEnabled);
                }).AsImplementedInterfaces().Keyed<Zaldaren.ThreeSixty.Core.Internal.ISynchronizer>(SynchronizerKeys.TeamSlidesTemplates).Keyed<Zaldaren.ThreeSixty.Core.Internal.IPartialSynchronizer>(SynchronizerKeys.TeamSlidesTemplates)
                .SingleInstance();

            // Each ManifestSynchronizer pairs a per-manifest synchronizer factory, the typed
            // persistence and a keyed JSON client; the second type argument is object in all three
            // registrations.
            builder
                .Register(ctx => new Zaldaren.ThreeSixty.Core.Internal.ManifestSynchronizer<Zaldaren.ThreeSixty.Model.ITemplateManifest, object>(ctx.Resolve<System.Func<Zaldaren.ThreeSixty.Model.ITemplateManifest, Zaldaren.ThreeSixty.Core.Internal.TemplatesSynchronizer>>(), ctx.Resolve<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Model.ITemplateManifest>>(), ctx.ResolveKeyed<Zaldaren.ThreeSixty.Api.IJsonClient>(JsonClientKeys.ContentLibraryTemplates)))
                .AsImplementedInterfaces()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.ISynchronizer>(SynchronizerKeys.Templates)
                .SingleInstance();

            builder
                .Register(ctx => new Zaldaren.ThreeSixty.Core.Internal.ManifestSynchronizer<Zaldaren.ThreeSixty.Model.ICharacterManifest, object>(ctx.Resolve<System.Func<Zaldaren.ThreeSixty.Model.ICharacterManifest, Zaldaren.ThreeSixty.Core.Internal.CharactersSynchronizer>>(), ctx.Resolve<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Model.ICharacterManifest>>(), ctx.ResolveKeyed<Zaldaren.ThreeSixty.Api.IJsonClient>(JsonClientKeys.ContentLibraryCharacters)))
                .AsImplementedInterfaces()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.ISynchronizer>(SynchronizerKeys.Characters)
                .SingleInstance();

            builder
                .Register(ctx => new Zaldaren.ThreeSixty.Core.Internal.ManifestSynchronizer<Zaldaren.ThreeSixty.Model.IManifest<Zaldaren.ThreeSixty.Model.IReviewItemMeta>, object>(ctx.Resolve<System.Func<Zaldaren.ThreeSixty.Model.IManifest<Zaldaren.ThreeSixty.Model.IReviewItemMeta>, Zaldaren.ThreeSixty.Core.Internal.ReviewItemsSynchronizer>>(), ctx.Resolve<Zaldaren.ThreeSixty.Model.ITypePersistence<Zaldaren.ThreeSixty.Model.IManifest<Zaldaren.ThreeSixty.Model.IReviewItemMeta>>>(), ctx.ResolveKeyed<Zaldaren.ThreeSixty.Api.IJsonClient>(JsonClientKeys.ReviewItems)))
                .AsImplementedInterfaces()
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.ISynchronizer>(SynchronizerKeys.ReviewItems)
                .SingleInstance();

            // Keyed Products; the timed products scheduler near the end resolves it by this key.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ProductManifestSynchronizer>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Api.IJsonClient), JsonClientKeys.ProductsWithFallback)
                .Keyed<Zaldaren.ThreeSixty.Core.Internal.ISynchronizer>(SynchronizerKeys.Products)
                .AsImplementedInterfaces()
                .SingleInstance();

            // New RetryingSynchronizer per resolve.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.RetryingSynchronizer>()
                .AsImplementedInterfaces();

            // Singleton resolved by concrete type by the sign-in-driven scheduler below.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ConsolidatedRetryingSynchronizer>()
                .AsSelf()
                .SingleInstance();

            // Receives the synchronizer keyed Notifications, the NotificationManifestSynchronizer
            // singleton registered above.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.Notifications>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.ISynchronizer), SynchronizerKeys.Notifications)
                .AsImplementedInterfaces()
                .SingleInstance();

            // Diagnostics and the RPC helper below both work on the Persistent workspace rather
            // than the Temporary or LocalAppData ones.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.Diagnostics>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.IWorkspace), LocationKeys.Persistent)
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.RpcDiagnosticsHelper>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.IWorkspace), LocationKeys.Persistent)
                .AsImplementedInterfaces()
                .SingleInstance();

            // Gets the TeamSlidesTemplates partial synchronizer, which is the same object as the
            // ISynchronizer under that key, since one singleton registration exposed both.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.PersistenceWithSubSynchronization<Zaldaren.ThreeSixty.Core.Internal.IVersionedEnumerable<Zaldaren.ThreeSixty.Core.Internal.ITeamTemplate>>>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.IPartialSynchronizer), SynchronizerKeys.TeamSlidesTemplates)
                .AsImplementedInterfaces()
                .SingleInstance();

            // Folders wrapper, wired the same way with the TeamSlidesFolders partial synchronizer.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.PersistenceWithSubSynchronization<Zaldaren.ThreeSixty.Core.Internal.IVersionedEnumerable<Zaldaren.ThreeSixty.Core.Internal.ITeamFolder>>>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.IPartialSynchronizer), SynchronizerKeys.TeamSlidesFolders)
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.PackageDownloader<Zaldaren.ThreeSixty.Core.Internal.ITeamTemplate>>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Shares the TeamSlidesPublish upload client key with Backups, while the Lift uploader
            // below takes LiftPublish.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.TeamSlides>()
                .WithLocalAppDataPersistence()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Api.IUploadClient), UploadClientKeys.TeamSlidesPublish)
                .AsImplementedInterfaces()
                .SingleInstance();
            
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.LiftFileUploader>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Api.IUploadClient), UploadClientKeys.LiftPublish)
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.PackageDownloader<Zaldaren.ThreeSixty.Model.ICharacterMeta>>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.PackageDownloader<Zaldaren.ThreeSixty.Model.ITemplateMeta>>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.IO.ZipStreamContainerFactory>()
                .AsImplementedInterfaces();

            // The two ProductAssetFactory singletons differ only in storage: this Network one
            // writes through the Temporary persistence and the LocalAppData one through the
            // LocalAppData persistence. Each is keyed under two interfaces and has no plain
            // service, so consumers must name the key.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ProductAssetFactory>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Model.IPersistence), LocationKeys.Temporary)
                .Keyed<Zaldaren.ThreeSixty.Model.IProductAssetFactory>(AssetFactoryKeys.Network)
                .Keyed<Zaldaren.ThreeSixty.Model.IPackageAssetFactory<Zaldaren.ThreeSixty.Model.IProductMeta>>(AssetFactoryKeys.Network)
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ProductAssetFactory>()
                .WithLocalAppDataPersistence()
                .Keyed<Zaldaren.ThreeSixty.Model.IProductAssetFactory>(AssetFactoryKeys.LocalAppData)
                .Keyed<Zaldaren.ThreeSixty.Model.IPackageAssetFactory<Zaldaren.ThreeSixty.Model.IProductMeta>>(AssetFactoryKeys.LocalAppData)
                .SingleInstance();

            // The consolidated product factory is also exposed as its concrete type; its keyed
            // services and its concrete-type service return one shared instance.
            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ConsolidatedProductAssetFactory>()
                .WithAttributeFiltering()
                .WithLocalAppDataPersistence()
                .Keyed<Zaldaren.ThreeSixty.Model.IProductAssetFactory>(AssetFactoryKeys.LocalAppDataConsolidated)
                .Keyed<Zaldaren.ThreeSixty.Model.IPackageAssetFactory<Zaldaren.ThreeSixty.Model.IProductMeta>>(AssetFactoryKeys.LocalAppDataConsolidated)
                .AsSelf()
                .SingleInstance();

            // The products package downloader reads through the Network-keyed factory, so its
            // files land in the Temporary persistence.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.PackageDownloader<Zaldaren.ThreeSixty.Model.IProductMeta>>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Model.IPackageAssetFactory<Zaldaren.ThreeSixty.Model.IProductMeta>), AssetFactoryKeys.Network)
                .AsImplementedInterfaces()
                .SingleInstance();

            // Initialize runs once, right after the singleton is created. The library reads
            // through the consolidated asset factory and the maintenance (version status) JSON client.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ProductLibrary>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Model.IPackageAssetFactory<Zaldaren.ThreeSixty.Model.IProductMeta>), AssetFactoryKeys.LocalAppDataConsolidated)
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Api.IJsonClient<string>), JsonClientKeys.Maintenance)
                .AsImplementedInterfaces()
                .SingleInstance()
                .OnActivated(args => args.Instance.Initialize());

            // Product model services, each a single shared instance exposed by all of its
            // interfaces.
            builder.RegisterType<Zaldaren.ThreeSixty.Model.ProductMetaResolver>()
                .AsImplementedInterfaces()
                .SingleInstance();
            
            builder.RegisterType<Zaldaren.ThreeSixty.Model.ProductUpdateSettings>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Model.ProductStateDetector>()
                .AsImplementedInterfaces()
                .SingleInstance();
            
            builder.RegisterType<Zaldaren.ThreeSixty.Model.ProductReleaseFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();
            
            builder.RegisterType<Zaldaren.ThreeSixty.Model.AutomaticUpdatesSetting>()
                .AsImplementedInterfaces()
                .SingleInstance();
            
            builder.RegisterType<Zaldaren.ThreeSixty.Model.EnterpriseOverrides>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Model.StorylineAutomaticUpdateOnCloseSetting>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.Model.StorylineAutomaticUpdatesSetting>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The background downloader uses the LocalAppData factory, unlike the library, which
            // reads through the consolidated one.
            builder.RegisterType<Zaldaren.ThreeSixty.Core.Internal.ProductBackgroundDownloader>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Model.IProductAssetFactory), AssetFactoryKeys.LocalAppData)
                .AsImplementedInterfaces()
                .SingleInstance();

            // ExternallyOwned keeps the container from taking ownership of the process-wide app
            // settings collection, so disposing the container does not dispose it.
            builder.RegisterInstance(System.Configuration.ConfigurationManager.AppSettings)
                .As<System.Collections.Specialized.NameValueCollection>()
                .ExternallyOwned();

            // New TimerFactory per resolve.
            builder
                .RegisterType<TimerFactory>()
                .AsImplementedInterfaces();

            // Registered only as itself and auto-activated, so it exists from container build even
            // though no registration here depends on it.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.SignInScheduler>()
                .SingleInstance()
                .AutoActivate();

            // The lambda parameters are resolved from the container. Each session emission becomes
            // its IsSignedIn flag, so the scheduler receives both true and false values; a
            // sign-out, for example, emits false. It drives the ConsolidatedRetryingSynchronizer
            // singleton.
            builder.Register((System.IObservable<Zaldaren.ThreeSixty.Model.ISession> sessionObservable, Zaldaren.ThreeSixty.Core.Internal.ConsolidatedRetryingSynchronizer synchronizer, Serilog.ILogger logger) => new Zaldaren.ThreeSixty.Core.Internal.RetryingSynchronizerScheduler(sessionObservable.Select<Zaldaren.ThreeSixty.Model.ISession, bool>((Zaldaren.ThreeSixty.Model.ISession session) => session.SignInResult.IsSignedIn), synchronizer, logger.ForContext<Zaldaren.ThreeSixty.Core.Internal.RetryingSynchronizerScheduler>()))
                .SingleInstance()
                .AutoActivate();

            // Second scheduler: it merges a four-hour Observable.Interval, which first fires four
            // hours after activation and then every four hours regardless of sign-in, with
            // signed-in sessions only, each mapped to true. It runs its own RetryingSynchronizer
            // around the Products synchronizer. Both schedulers share one service type, so a plain
            // resolve gets this later one, but AutoActivate builds both.
            builder.Register((IComponentContext ctx, System.IObservable<Zaldaren.ThreeSixty.Model.ISession> sessionObservable, Zaldaren.ThreeSixty.Core.Internal.ITaskFactory taskFactory, Serilog.ILogger logger) => new Zaldaren.ThreeSixty.Core.Internal.RetryingSynchronizerScheduler(Observable.Merge<bool>(Observable.Interval(System.TimeSpan.FromHours(4.0)).Select(_ => true), sessionObservable.Where((Zaldaren.ThreeSixty.Model.ISession session) => session.SignInResult.IsSignedIn).Select(_ => true)), new Zaldaren.ThreeSixty.Core.Internal.RetryingSynchronizer(ctx.ResolveKeyed<Zaldaren.ThreeSixty.Core.Internal.ISynchronizer>(SynchronizerKeys.Products), taskFactory), logger.ForContext<Zaldaren.ThreeSixty.Core.Internal.RetryingSynchronizer>()))
                .SingleInstance()
                .AutoActivate();

            // New publisher per resolve.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.Reach.ReachPublisher>()
                .AsImplementedInterfaces();

            // New progress factory per resolve.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.EventedProgressFactory>()
                .AsImplementedInterfaces();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ReviewItemUploadProgressFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ReviewItemMetaRenderer>()
                .WithLocalAppDataPersistence()
                .AsImplementedInterfaces()
                .SingleInstance();
            
            builder
                .RegisterType<Zaldaren.Doubles.IO.FileInfoFactory>()
                .AsImplementedInterfaces();

            // The publisher and the compatible factory below are created per resolve, but both
            // receive the single ReviewItems-keyed ManifestSynchronizer, so every instance shares
            // that one synchronizer.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ReviewItemPublisher>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.ISynchronizer), SynchronizerKeys.ReviewItems)
                .AsImplementedInterfaces();

            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.CompatibleReviewItemFactory>()
                .WithKeyedParameter(typeof(Zaldaren.ThreeSixty.Core.Internal.ISynchronizer), SynchronizerKeys.ReviewItems)
                .AsImplementedInterfaces();

            // New ProductFactory per resolve.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.ProductFactory>()
                .AsImplementedInterfaces();

            // New cleaner per resolve.
            builder
                .RegisterType<Zaldaren.ThreeSixty.Core.Internal.BackupDirectoryCleaner>()
                .AsImplementedInterfaces();
        }
    }
}
