/*
 * Resolves the endpoint address, API version and Accept header behind each named property of the
 * 360 API surface. The constructor builds one default description per property name. Some are
 * fixed relative paths on the API gateway, some switch between stage/production and US/EU hosts,
 * and some carry a subscription id placeholder. Each property read looks up that description by
 * its own name, then lets a per-service override from the settings service replace the host and
 * route prefix. Session changes update the current region and subscription id and raise
 * ApiUrisChanged, which the region- and subscription-dependent descriptions listen to so later
 * reads pick up the new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Runtime.CompilerServices;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model;
using JetBrains.Annotations;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    [UsedImplicitly]
    internal sealed class ApiUris : IApiUris, IApiVersionProvider, IDisposable
    {
        /// <summary>
        /// Gateway services carry a name and one or more route prefixes. Their endpoints are
        /// relative paths that start with a prefix, and the first prefix is the default when no
        /// other is named.
        /// </summary>
        private static readonly ServiceDefinition AiConnectService =
            ServiceDefinition.OnApiGateway("ai-connect", "/ai");
        private static readonly ServiceDefinition AiConnectLearnerService =
            ServiceDefinition.OnApiGateway("ai-connect-learner", "/ai-learner");
        private static readonly ServiceDefinition AssetLibraryService =
            ServiceDefinition.OnApiGateway("asset-library-api", "/asset-library-api");
        private static readonly ServiceDefinition ContentLibraryImagesService =
            ServiceDefinition.OnApiGateway("360-content-library-images", "/content-library/images");
        private static readonly ServiceDefinition ContentPassService =
            ServiceDefinition.OnApiGateway("360-content-pass-v2", "/content-pass");
        private static readonly ServiceDefinition CourseTranslationsService =
            ServiceDefinition.OnApiGateway("360-course-translations", "/translate");
        private static readonly ServiceDefinition GrowthService =
            ServiceDefinition.OnApiGateway("growth", "/growth");
        private static readonly ServiceDefinition IdMapperService =
            ServiceDefinition.OnApiGateway("id-mapper", "/id/v1/avatars");
        private static readonly ServiceDefinition OrcaService =
            ServiceDefinition.OnApiGateway("orca-api", "/orca");
        private static readonly ServiceDefinition ProductsService =
            ServiceDefinition.OnApiGateway("360-products", "/products");
        private static readonly ServiceDefinition ReviewService =
            ServiceDefinition.OnApiGateway("360-review", "/review/items", "/review/translations");
        private static readonly ServiceDefinition SubscriptionsService =
            ServiceDefinition.OnApiGateway("360-subscriptions", "/subscriptions/api");
        private static readonly ServiceDefinition TeamSlidesService =
            ServiceDefinition.OnApiGateway("team-slides", "/team-slides", "/backups");
        private static readonly ServiceDefinition StatusService =
            ServiceDefinition.OnApiGateway("status", "/status");

        /// <summary>
        /// Subdomain services carry the host label handed to ApiUrlBuilder, plus optional route
        /// prefixes. Several have none, so overrides for them can only be found by service name.
        /// </summary>
        private static readonly ServiceDefinition ZaldarenIdService =
            ServiceDefinition.OnSubdomain("zaldaren-id", "id");
        private static readonly ServiceDefinition BridgeProxyService =
            ServiceDefinition.OnSubdomain("bridge-proxy", "rise", "/api/bridge-proxy");
        private static readonly ServiceDefinition MediaService =
            ServiceDefinition.OnSubdomain("media", "media", "/tts");
        private static readonly ServiceDefinition MetricsService =
            ServiceDefinition.OnSubdomain("metrics", "metrics");
        private static readonly ServiceDefinition CloudManagerService =
            ServiceDefinition.OnSubdomain("storyline-cloud-manager", "api", "/storyline-cloud-manager");
        private static readonly ServiceDefinition TelemetryService =
            ServiceDefinition.OnSubdomain("storyline-telemetry", "storyline-telemetry");

        /// <summary>
        /// External hosting makes GetServiceOverrideUri return null, so settings overrides never
        /// apply to endpoints of this service.
        /// </summary>
        private static readonly ServiceDefinition RiseCourseUploadsService =
            ServiceDefinition.External("rise-course-uploads");

        /// <summary>
        /// Each of these must match a route prefix of the service it is passed to as `under`.
        /// Otherwise the path gets no segment-boundary prefix match when overrides are resolved,
        /// and only the service-wide override is tried.
        /// </summary>
        private const string ReviewItemsPrefix = "/review/items";
        private const string ReviewTranslationsPrefix = "/review/translations";
        private const string TeamSlidesPrefix = "/team-slides";
        private const string BackupsPrefix = "/backups";
        /// <summary>
        /// Filled with a component name for the status service. For example, "ai-connect" becomes
        /// "360/ai-connect", giving "/status/360/ai-connect".
        /// </summary>
        private const string ThreeSixtyStatusFormat = "360/{0}";

        /// <summary>
        /// Starts at US with an empty id until the session observable reports otherwise. These
        /// values are copied into the URI descriptions when they are created in the constructor.
        /// </summary>
        private SubscriptionRegion subscriptionRegion = SubscriptionRegion.US;
        private string subscriptionId = string.Empty;

        private readonly IApiUriSettingsService apiUriSettingsService;
        /// <summary>
        /// Keyed by property name, because GetUri looks up the caller's member name. A renamed
        /// property needs its key renamed too, or reading it throws.
        /// </summary>
        private readonly Dictionary<string, IDefaultUriInfo> defaultUris;
        /// <summary>
        /// Held only so Dispose can stop session updates.
        /// </summary>
        private readonly IDisposable sessionChangedSubscription;

        /// <summary>
        /// Carries the region and subscription id after they change. Environment-based and
        /// subscription-based URI descriptions attach handlers here to keep their copies current.
        /// </summary>
        public event EventHandler<(SubscriptionRegion region, string subscriptionId)> ApiUrisChanged;

        public VersionedUri AiConnectAudio => GetUri();
        public VersionedUri AiConnectFeedback => GetUri();
        public VersionedUri AiConnectLearnerCourses => GetUri();
        public VersionedUri AiConnectImages => GetUri();
        public VersionedUri AiConnectImageStyles => GetUri();
        public VersionedUri AiConnectImageModels => GetUri();
        public VersionedUri AiConnectImageEdit => GetUri();
        public VersionedUri AiConnectImageStatus => GetUri();
        public VersionedUri AiConnectImageCaption => GetUri();
        public VersionedUri AiConnectOpenAi => GetUri();
        public VersionedUri AiConnectQuestions => GetUri();
        public VersionedUri AiConnectBlockGenerationWorkflow => GetUri();
        public VersionedUri AiConnectStatus => GetUri();
        public VersionedUri AiConnectSummary => GetUri();
        public VersionedUri AiConnectTranscriptions => GetUri();
        public VersionedUri AiConnectWriter => GetUri();
        public VersionedUri AiConnectAvatarVideos => GetUri();
        public VersionedUri AiConnectAvatarVideosMetronome => GetUri();
        public VersionedUri AssetLibraryUnwatermarks => GetUri();
        public VersionedUri ZaldarenIdStatus => GetUri();
        public VersionedUri Authentication => GetUri();
        public VersionedUri Avatars => GetUri();
        public VersionedUri Backups => GetUri();
        public VersionedUri CloudManager => GetUri();
        public VersionedUri ReachThreeSixtyCourses => GetUri();
        public VersionedUri ReachThreeSixtyUploads => GetUri();
        public VersionedUri ContentLibraryCharacters => GetUri();
        public VersionedUri ContentLibraryCharactersStatus => GetUri();
        [Obsolete("Exists for backwards-compatibility with v360.1.9448-Stable and earlier. Use " +
                  nameof(ContentLibraryCharactersStatus) + " or " + nameof(ContentLibraryTemplatesStatus) +
                  " instead.")]
        public VersionedUri ContentLibraryStatus => GetUri();
        public VersionedUri ContentLibraryTemplates => GetUri();
        public VersionedUri ContentLibraryTemplatesStatus => GetUri();
        public VersionedUri DescribeVoices => GetUri();
        public VersionedUri DescribeAllVoices => GetUri();
        public VersionedUri GrowthEngagement => GetUri();
        public VersionedUri GrowthEngagementPayload => GetUri();
        public VersionedUri GrowthIdentity => GetUri();
        public VersionedUri ImageGenerationStatus => GetUri();
        public VersionedUri Labs => GetUri();
        public VersionedUri LocalizationProfile => GetUri();
        public VersionedUri Notifications => GetUri();
        public VersionedUri NovaCredits => GetUri();
        public VersionedUri Orca => GetUri();
        public VersionedUri Products => GetUri();
        public VersionedUri ProductsStable => GetUri();
        public VersionedUri ProductsStatus => GetUri();
        public VersionedUri Profiles => GetUri();
        public VersionedUri RemoteFeatures => GetUri();
        public VersionedUri ReviewItems => GetUri();
        public VersionedUri ReviewStacks => GetUri();
        public VersionedUri ReviewStackItems => GetUri();
        public VersionedUri ReviewStatus => GetUri();
        public VersionedUri ReviewTranslationChanges => GetUri();
        public VersionedUri ReviewTranslationChangesApplied => GetUri();
        public VersionedUri ReviewItemsSinglePackage => GetUri();
        public VersionedUri StockMedia => GetUri();
        public VersionedUri StockMediaStatus => GetUri();
        public VersionedUri Subscriptions => GetUri();
        public VersionedUri SubscriptionTeam => GetUri();
        public VersionedUri SubscriptionUsers => GetUri();
        public VersionedUri SynthesizeSpeech => GetUri();
        public VersionedUri TeamSlidesFolders => GetUri();
        public VersionedUri TeamSlidesTemplates => GetUri();
        public VersionedUri TeamSlidesStatus => GetUri();
        public VersionedUri TeamSlidesGlobalFiles => GetUri();
        public VersionedUri TextToSpeechStatus => GetUri();
        public VersionedUri ThreeSixtyStatus => GetUri();
        public VersionedUri TranslateBillingDecision => GetUri();
        public VersionedUri TranslateContentFile => GetUri();
        public VersionedUri TranslationRequest => GetUri();
        public VersionedUri MediaTranslationRequest => GetUri();
        public VersionedUri MediaTranslationLanguagePairs => GetUri();
        public VersionedUri TranslateGlossary => GetUri();
        public VersionedUri UserLabs => GetUri();
        public VersionedUri UserPermissions => GetUri();
        public VersionedUri ValidCertificates => GetUri();
        public VersionedUri VersionObsoleteDate => GetUri();
        public VersionedUri Metrics => GetUri();
        public VersionedUri TranslatePublishing => GetUri();

        /// <summary>
        /// The session subscription is made before the dictionary is built. Any session value
        /// delivered during Subscribe has therefore already updated the region and id fields that
        /// the descriptions below start from, even though no ApiUrisChanged handlers exist yet.
        /// </summary>
        public ApiUris(
            IApiUriSettingsService apiUriSettingsService,
            INetworkEnvironmentSettingsSource networkEnvironmentSettingsSource,
            IObservable<ISession> sessionObservable)
        {
            this.apiUriSettingsService = apiUriSettingsService;
            sessionChangedSubscription = sessionObservable.Subscribe(OnSessionChanged);

            // Values such as the AiChatDev feature check are evaluated once here. For example,
            // when that feature is unavailable, AiConnectOpenAi stays at "/ai/" for the object's
            // lifetime. "TelemetryLogs" has no matching property and is reachable only through
            // GetDefaultUris, GetEffectiveUris and GetServices.
            defaultUris = new Dictionary<string, IDefaultUriInfo>
            {
                [nameof(AiConnectAudio)] = AiConnectService.Endpoint(1, "audio"),
                [nameof(AiConnectFeedback)] = AiConnectService.Endpoint(1, "feedback"),
                [nameof(AiConnectLearnerCourses)] = AiConnectLearnerService.Endpoint(1, "courses"),
                [nameof(AiConnectImages)] = AiConnectService.Endpoint(1, "images"),
                [nameof(AiConnectImageStyles)] = AiConnectService.Endpoint(1, "image-styles"),
                [nameof(AiConnectImageModels)] = AiConnectService.Endpoint(1, "image-models"),
                [nameof(AiConnectImageEdit)] = AiConnectService.Endpoint(1, "image-edit"),
                [nameof(AiConnectImageStatus)] = AiConnectService.Endpoint(1, "image-status"),
                [nameof(AiConnectImageCaption)] = AiConnectService.Endpoint(1, "images/caption"),
                [nameof(AiConnectOpenAi)] = AiConnectService.Endpoint(1, Features.AiChatDev.IsAvailable() ? "openai" : string.Empty),
                [nameof(AiConnectQuestions)] = AiConnectService.Endpoint(1, "questions"),
                [nameof(AiConnectBlockGenerationWorkflow)] = AiConnectService.Endpoint(1, "block-generation-workflow"),
                [nameof(AiConnectStatus)] = CreateThreeSixtyStatusUriInfo("ai-connect"),
                [nameof(AiConnectSummary)] = AiConnectService.Endpoint(1, "summary"),
                [nameof(AiConnectTranscriptions)] = AiConnectService.Endpoint(1, "transcriptions"),
                [nameof(AiConnectWriter)] = AiConnectService.Endpoint(1, "writer"),
                [nameof(AiConnectAvatarVideos)] = AiConnectService.Endpoint(1, "avatar-videos"),
                [nameof(AiConnectAvatarVideosMetronome)] = AiConnectService.Endpoint(1, "avatar-videos/metronome"),
                [nameof(AssetLibraryUnwatermarks)] = AssetLibraryService.Endpoint(1, "unwatermarks"),
                [nameof(ZaldarenIdStatus)] = StatusService.Endpoint(1, "zaldaren-id"),
                [nameof(Authentication)] = CreateAuthenticationUri(networkEnvironmentSettingsSource),
                [nameof(Avatars)] = IdMapperService.EndpointAtPrefix(1),
                [nameof(Backups)] = TeamSlidesService.EndpointAtPrefix(1, BackupsPrefix),
                [nameof(CloudManager)] = CreateEnvironmentBasedUri(
                    CloudManagerService,
                    1,
                    CloudManagerService.CreatePath("v1"),
                    networkEnvironmentSettingsSource),
                [nameof(ReachThreeSixtyCourses)] = CreateReachProxyUriInfo(
                    "api/storyline/courses",
                    networkEnvironmentSettingsSource),
                [nameof(ReachThreeSixtyUploads)] = new StaticDefaultUriInfo(RiseCourseUploadsService, 1, "s3.amazonaws.com/rise-com"),
                [nameof(ContentLibraryCharacters)] = ContentPassService.Endpoint(1, "characters"),
                [nameof(ContentLibraryCharactersStatus)] = CreateThreeSixtyStatusUriInfo("360-content-library-characters"),
                [nameof(ContentLibraryStatus)] = CreateThreeSixtyStatusUriInfo("360-content-pass"),
                [nameof(ContentLibraryTemplates)] = ContentPassService.Endpoint(1, "templates"),
                [nameof(ContentLibraryTemplatesStatus)] = CreateThreeSixtyStatusUriInfo("360-content-library-templates"),
                [nameof(DescribeVoices)] = CreateMediaUriInfo(1, "voices", networkEnvironmentSettingsSource),
                [nameof(DescribeAllVoices)] = CreateMediaUriInfo(1, "voices/all", networkEnvironmentSettingsSource),
                [nameof(GrowthEngagementPayload)] = GrowthService.Endpoint(1, "engagement/payload"),
                [nameof(GrowthEngagement)] = GrowthService.Endpoint(1, "engagement"),
                [nameof(GrowthIdentity)] = GrowthService.Endpoint(1, "identity"),
                [nameof(ImageGenerationStatus)] = CreateThreeSixtyStatusUriInfo("image-generation"),
                [nameof(Labs)] = SubscriptionsService.Endpoint(1, "v1/labs"),
                [nameof(Metrics)] = CreateEnvironmentBasedUri(
                    MetricsService,
                    1,
                    "/v1/import",
                    networkEnvironmentSettingsSource,
                    alwaysUseUsUri: true),
                [nameof(LocalizationProfile)] = CreateSubscriptionUriInfo(
                    CourseTranslationsService,
                    "v0/{subscriptionId}/localizationProfile"),
                [nameof(Notifications)] = ProductsService.Endpoint(1, "notifications"),
                [nameof(NovaCredits)] = SubscriptionsService.Endpoint(1, "v1/credits"),
                [nameof(Orca)] = OrcaService.Endpoint(1, "graphql", acceptHeader: "application/json"),
                [nameof(Products)] = ProductsService.EndpointAtPrefix(2),
                [nameof(ProductsStable)] = ProductsService.Endpoint(2, "stable"),
                [nameof(ProductsStatus)] = CreateThreeSixtyStatusUriInfo("360-products"),
                [nameof(Profiles)] = CreateReachProxyUriInfo("api/profiles", networkEnvironmentSettingsSource),
                [nameof(RemoteFeatures)] = ProductsService.Endpoint(1, "features"),
                [nameof(ReviewItems)] = ReviewService.EndpointAtPrefix(1, ReviewItemsPrefix),
                [nameof(ReviewItemsSinglePackage)] = ReviewService.Endpoint(1, "single-package", ReviewItemsPrefix),
                [nameof(ReviewStacks)] = ReviewService.Endpoint(1, "stacks", ReviewTranslationsPrefix),
                [nameof(ReviewStackItems)] = ReviewService.Endpoint(1, "stacks/by-source-project", ReviewTranslationsPrefix),
                [nameof(ReviewStatus)] = CreateThreeSixtyStatusUriInfo("360-review"),
                [nameof(ReviewTranslationChanges)] = ReviewService.Endpoint(1, "validation/changes", ReviewTranslationsPrefix),
                [nameof(ReviewTranslationChangesApplied)] = ReviewService.Endpoint(1, "validation/changes/applied", ReviewTranslationsPrefix),
                [nameof(StockMedia)] = ContentLibraryImagesService.EndpointAtPrefix(1),
                [nameof(StockMediaStatus)] = CreateThreeSixtyStatusUriInfo("360-content-library-images"),
                [nameof(Subscriptions)] = SubscriptionsService.Endpoint(1, "users/authenticated_status"),
                [nameof(SubscriptionTeam)] = SubscriptionsService.Endpoint(1, "users/team"),
                [nameof(SubscriptionUsers)] = CreateSubscriptionUriInfo(SubscriptionsService, "v1/subscriptions/{subscriptionId}/users"),
                [nameof(SynthesizeSpeech)] = CreateMediaUriInfo(1, "speech", networkEnvironmentSettingsSource),
                ["TelemetryLogs"] = CreateEnvironmentBasedUri(
                    TelemetryService,
                    1,
                    "/v1/logs",
                    networkEnvironmentSettingsSource,
                    alwaysUseUsUri: true),
                [nameof(TeamSlidesFolders)] = TeamSlidesService.Endpoint(1, "folders", TeamSlidesPrefix),
                [nameof(TeamSlidesTemplates)] = TeamSlidesService.Endpoint(1, "templates", TeamSlidesPrefix),
                [nameof(TeamSlidesStatus)] = CreateThreeSixtyStatusUriInfo("team-slides"),
                [nameof(TeamSlidesGlobalFiles)] = TeamSlidesService.Endpoint(1, "global-files", TeamSlidesPrefix),
                [nameof(TextToSpeechStatus)] = CreateThreeSixtyStatusUriInfo("text-to-speech"),
                [nameof(ThreeSixtyStatus)] = CreateThreeSixtyStatusUriInfo(string.Empty),
                [nameof(TranslateBillingDecision)] = CreateSubscriptionUriInfo(CourseTranslationsService, "v0/{subscriptionId}/billing-decision-request"),
                [nameof(TranslateContentFile)] = CreateSubscriptionUriInfo(CourseTranslationsService, "v1/{subscriptionId}/contentFile"),
                [nameof(TranslateGlossary)] = CreateSubscriptionUriInfo(CourseTranslationsService, "v1/{subscriptionId}/glossary"),
                [nameof(TranslatePublishing)] = CreateSubscriptionUriInfo(CourseTranslationsService, "v1/{subscriptionId}/publishing"),
                [nameof(TranslationRequest)] = CreateSubscriptionUriInfo(CourseTranslationsService, "v1/{subscriptionId}/textTranslationRequest"),
                [nameof(MediaTranslationRequest)] = CreateSubscriptionUriInfo(CourseTranslationsService, "v0/{subscriptionId}/mediaTranslationRequest"),
                [nameof(MediaTranslationLanguagePairs)] = CreateSubscriptionUriInfo(CourseTranslationsService, "v0/{subscriptionId}/media/video/languagePairs"),
                [nameof(UserLabs)] = SubscriptionsService.Endpoint(1, "v1/users/current/labs"),
                [nameof(UserPermissions)] = SubscriptionsService.Endpoint(1, "v1/users/current"),
                [nameof(ValidCertificates)] = ProductsService.Endpoint(1, "certs/valid"),
                [nameof(VersionObsoleteDate)] = ProductsService.Endpoint(1, "version-obsolete-date")
            };
        }

        /// <summary>
        /// Only ends the session subscription. Handlers attached to ApiUrisChanged by the URI
        /// descriptions stay on this object's event.
        /// </summary>
        public void Dispose()
        {
            sessionChangedSubscription?.Dispose();
        }

        /// <summary>
        /// Reports the version of the endpoint that serves each downloadable asset type, read
        /// through the properties so the same lookup path is used. Products answers 2, and the
        /// other listed types answer 1. Any other type throws ArgumentOutOfRangeException.
        /// </summary>
        public byte GetApiVersion(DownloadableAssetType downloadableAssetType)
        {
            switch (downloadableAssetType)
            {
                case DownloadableAssetType.ContentLibraryCharacter:
                    return ContentLibraryCharacters.ApiVersion;
                case DownloadableAssetType.ContentLibraryTemplate:
                    return ContentLibraryTemplates.ApiVersion;
                case DownloadableAssetType.Product:
                    return Products.ApiVersion;
                case DownloadableAssetType.ReviewItem:
                    return ReviewItems.ApiVersion;
                case DownloadableAssetType.TeamTemplate:
                    return TeamSlidesTemplates.ApiVersion;
                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(downloadableAssetType),
                        $"Unrecognized {nameof(DownloadableAssetType)}: {downloadableAssetType}");
            }
        }

        /// <summary>
        /// Builds a snapshot of the defaults with overrides ignored. Region-, stage- and
        /// subscription-dependent entries are evaluated at call time, so the snapshot reflects the
        /// current session and environment.
        /// </summary>
        public Dictionary<string, VersionedUri> GetDefaultUris()
        {
            return defaultUris.ToDictionary(
                item => item.Key,
                item => new VersionedUri(item.Value.Uri, item.Value.ApiVersion, item.Value.AcceptHeader));
        }

        /// <summary>
        /// Same keys as GetDefaultUris, but each value goes through GetUri, so settings overrides
        /// are applied.
        /// </summary>
        public Dictionary<string, VersionedUri> GetEffectiveUris()
        {
            return defaultUris.Keys.ToDictionary(propertyName => propertyName, GetUri);
        }

        /// <summary>
        /// Groups endpoints by the ServiceDefinition instance they were created from. Each static
        /// definition is a single object, so there is one ApiService per service that has at least
        /// one endpoint, listing the property names that use it.
        /// </summary>
        public IReadOnlyList<ApiService> GetServices()
        {
            return defaultUris
                .GroupBy(item => item.Value.Service)
                .Select(group => group.Key.CreateApiService(group.Select(item => item.Key).ToList()))
                .ToList();
        }

        /// <summary>
        /// The caller's member name is the lookup key, so each property needs no argument. A new
        /// VersionedUri is built on every read, so override changes in the settings service show up
        /// on the next access.
        /// </summary>
        [MustUseReturnValue]
        private VersionedUri GetUri([CallerMemberName] string propertyName = "")
        {
            // Thrown when a property has no entry in defaultUris, for example if a property is
            // added without a matching dictionary key.
            if (!defaultUris.TryGetValue(propertyName, out var defaultUri))
            {
                throw new ArgumentOutOfRangeException(
                    "Unrecognized API URI property name or missing default URI: " + propertyName);
            }

            // When no override applies, the default address is used as is. Version and Accept
            // header always come from the default description.
            return new VersionedUri(
                GetServiceOverrideUri(defaultUri) ?? defaultUri.Uri, 
                defaultUri.ApiVersion,
                defaultUri.AcceptHeader);
        }

        /// <summary>
        /// Returns the overridden address for an endpoint, or null to keep the default. The
        /// endpoint's path is matched against the service's route prefixes. An override keyed by
        /// service name and matched prefix is tried first, then one keyed by the service name
        /// alone.
        /// </summary>
        private string GetServiceOverrideUri(IDefaultUriInfo defaultUri)
        {
            var service = defaultUri.Service;
            if (service.Hosting == ApiServiceHosting.External)
            {
                return null;
            }

            // The path is taken from the current default, so subscription ids already substituted
            // and hosts already resolved for stage or region are used here.
            var path = GetPath(defaultUri.Uri);
            // Picks the longest prefix that matches on a whole path segment. For example,
            // "/review/translations/stacks" matches "/review/translations", while "/review/itemsX"
            // would not match "/review/items". An empty prefix means no match.
            var routePrefix = service.RoutePrefixes
                .Where(prefix => path.StartsWith(prefix, StringComparison.Ordinal) &&
                                 (path.Length == prefix.Length || path[prefix.Length] == '/'))
                .OrderByDescending(prefix => prefix.Length)
                .FirstOrDefault() ?? string.Empty;

            // With no matched prefix, the prefix-specific lookup is skipped. If the
            // prefix-specific override is absent, this falls through to the service-wide one.
            if (routePrefix.Length == 0 ||
                !apiUriSettingsService.TryGetServiceOverride(ApiService.GetOverrideName(service.Name, routePrefix), out var serviceOverrideUri))
            {
                if (!apiUriSettingsService.TryGetServiceOverride(service.Name, out serviceOverrideUri))
                {
                    return null;
                }
            }

            return serviceOverrideUri.OriginalString.TrimEnd('/') + path.Substring(routePrefix.Length);
        }

        private static string GetPath(string uri)
        {
            var hostIndex = uri.IndexOf("://", StringComparison.Ordinal);
            if (hostIndex < 0)
            {
                return uri;
            }

            // Searches for the first slash after the scheme separator, which ends the host part.
            var pathIndex = uri.IndexOf('/', hostIndex + 3);
            return pathIndex < 0 ? string.Empty : uri.Substring(pathIndex);
        }

        /// <summary>
        /// The authentication endpoint is the service root with no path, always on the US host,
        /// switching only between stage and production.
        /// </summary>
        private IDefaultUriInfo CreateAuthenticationUri(INetworkEnvironmentSettingsSource networkEnvironmentSettingsSource)
        {
            return CreateEnvironmentBasedUri(
                ZaldarenIdService,
                1,
                string.Empty,
                networkEnvironmentSettingsSource,
                alwaysUseUsUri: true);
        }

        /// <summary>
        /// Media endpoints sit under the "/tts" prefix. For example, "voices" becomes
        /// "/tts/voices". They are pinned to US hosts.
        /// </summary>
        private IDefaultUriInfo CreateMediaUriInfo(
            byte apiVersion,
            string endpoint,
            INetworkEnvironmentSettingsSource networkEnvironmentSettingsSource)
        {
            return CreateEnvironmentBasedUri(
                MediaService,
                apiVersion,
                MediaService.CreatePath(endpoint),
                networkEnvironmentSettingsSource,
                alwaysUseUsUri: true);
        }

        /// <summary>
        /// Bridge proxy endpoints are the only environment-based ones built here that follow the
        /// subscription region. For example, "api/profiles" becomes
        /// "/api/bridge-proxy/api/profiles" on the "rise" host.
        /// </summary>
        private IDefaultUriInfo CreateReachProxyUriInfo(string endpoint, INetworkEnvironmentSettingsSource networkEnvironmentSettingsSource)
        {
            return CreateEnvironmentBasedUri(
                BridgeProxyService,
                1,
                BridgeProxyService.CreatePath(endpoint),
                networkEnvironmentSettingsSource);
        }

        /// <summary>
        /// All status endpoints are version 1 on the status service. An empty component gives
        /// "/status/360/".
        /// </summary>
        private static IDefaultUriInfo CreateThreeSixtyStatusUriInfo(string component)
        {
            return StatusService.Endpoint(1, string.Format(ThreeSixtyStatusFormat, component));
        }

        /// <summary>
        /// The path keeps its "{subscriptionId}" placeholder, and the current id is passed in for
        /// later substitution. For example, "v1/{subscriptionId}/glossary" on the translations
        /// service becomes "/translate/v1/{subscriptionId}/glossary".
        /// </summary>
        private IDefaultUriInfo CreateSubscriptionUriInfo(ServiceDefinition service, string subPath)
        {
            return new SubscriptionUriInfo(service, 1, service.CreatePath(subPath), subscriptionId, this);
        }

        /// <summary>
        /// Precomputes every host/path combination this endpoint can use, keyed by (use stage,
        /// region), so reading Uri is a dictionary lookup.
        /// </summary>
        private EnvironmentBasedDefaultUriInfo CreateEnvironmentBasedUri(
            ServiceDefinition service,
            byte apiVersion,
            string endpoint,
            INetworkEnvironmentSettingsSource networkEnvironmentSettingsSource,
            bool alwaysUseUsUri = false)
        {
            // Every caller here passes a subdomain-hosted service, so this is the host label used
            // by ApiUrlBuilder.
            var serviceHost = service.Subdomain;
            // US stage and production entries are always present.
            var uriLookupDictionary = new Dictionary<(bool, SubscriptionRegion), string>
            {
                [(false, SubscriptionRegion.US)] = ApiUrlBuilder.Build(serviceHost, endpoint, useStage: false),
                [(true, SubscriptionRegion.US)] = ApiUrlBuilder.Build(serviceHost, endpoint, useStage: true)
            };

            // EU entries are added only for region-following endpoints. Pinned ones never look up
            // EU keys, because the description forces its region to US.
            if (!alwaysUseUsUri)
            {
                uriLookupDictionary[(false, SubscriptionRegion.EU)] =
                    ApiUrlBuilder.Build(serviceHost, endpoint, useStage: false, isEu: true);
                uriLookupDictionary[(true, SubscriptionRegion.EU)] =
                    ApiUrlBuilder.Build(serviceHost, endpoint, useStage: true, isEu: true);
            }

            // Starts from the region current at construction. Region-following instances then
            // track ApiUrisChanged.
            return new EnvironmentBasedDefaultUriInfo(
                service,
                apiVersion,
                alwaysUseUsUri,
                subscriptionRegion,
                uriLookupDictionary,
                networkEnvironmentSettingsSource,
                this);
        }

        /// <summary>
        /// Records the session's region and subscription id and notifies listeners only when
        /// something actually changed.
        /// </summary>
        private void OnSessionChanged(ISession session)
        {
            // Compares the raw session region, before Unknown is mapped to US.
            if (session.SubscriptionRegion == subscriptionRegion && session.SubscriptionId == subscriptionId)
            {
                return;
            }

            // Previous values are kept so the comparison below uses the normalized region.
            var oldSubscriptionId = subscriptionId;
            var oldSubscriptionRegion = subscriptionRegion;
            // Unknown is treated as US, so the lookup tables built above always have a matching
            // region key for it.
            subscriptionRegion = session.SubscriptionRegion == SubscriptionRegion.Unknown
                ? SubscriptionRegion.US
                : session.SubscriptionRegion;
            subscriptionId = session.SubscriptionId;

            // Catches the case where the first check saw a difference only because of Unknown. For
            // example, the current region is US, the session reports Unknown with the same id, and
            // nothing changes, so no event is raised.
            if (oldSubscriptionRegion != subscriptionRegion || oldSubscriptionId != subscriptionId)
            {
                // Raised after both fields are updated, so handlers and any property read they
                // trigger see the new values.
                ApiUrisChanged?.Invoke(this, (subscriptionRegion, subscriptionId));
            }
        }

        /// <summary>
        /// Describes where a backend service lives and builds endpoint descriptions against its
        /// route prefixes. Instances are compared by reference when GetServices groups endpoints.
        /// </summary>
        private sealed class ServiceDefinition
        {
            public string Name {get;}
            public ApiServiceHosting Hosting {get;}
            public string Subdomain {get;}
            public IReadOnlyList<string> RoutePrefixes {get;}

            private ServiceDefinition(
                string name,
                ApiServiceHosting hosting,
                string subdomain,
                IReadOnlyList<string> routePrefixes)
            {
                Name = name;
                Hosting = hosting;
                Subdomain = subdomain;
                RoutePrefixes = routePrefixes;
            }

            /// <summary>
            /// Gateway services have no subdomain, and the given prefixes are used in order, with
            /// the first as the default.
            /// </summary>
            public static ServiceDefinition OnApiGateway(string name, params string[] routePrefixes)
            {
                return new ServiceDefinition(name, ApiServiceHosting.ApiGateway, string.Empty, routePrefixes);
            }

            public static ServiceDefinition OnSubdomain(string name, string subdomain, params string[] routePrefixes)
            {
                return new ServiceDefinition(name, ApiServiceHosting.Subdomain, subdomain, routePrefixes);
            }

            /// <summary>
            /// External services have neither subdomain nor prefixes, so they are only usable with
            /// explicit addresses such as StaticDefaultUriInfo.
            /// </summary>
            public static ServiceDefinition External(string name)
            {
                return new ServiceDefinition(name, ApiServiceHosting.External, string.Empty, Array.Empty<string>());
            }

            /// <summary>
            /// Joins the chosen prefix and sub path with a slash. For example, ("folders",
            /// "/team-slides") gives "/team-slides/folders".
            /// </summary>
            public string CreatePath(string subPath, string under = null)
            {
                return GetRoutePrefix(under) + "/" + subPath;
            }

            /// <summary>
            /// Creates a fixed description whose address is the relative path from CreatePath.
            /// </summary>
            public IDefaultUriInfo Endpoint(byte apiVersion, string subPath, string under = null, string acceptHeader = "")
            {
                return new StaticDefaultUriInfo(this, apiVersion, CreatePath(subPath, under), acceptHeader);
            }

            /// <summary>
            /// Creates a description for the prefix itself with nothing after it. For example,
            /// ProductsService at version 2 gives "/products".
            /// </summary>
            public IDefaultUriInfo EndpointAtPrefix(byte apiVersion, string under = null)
            {
                return new StaticDefaultUriInfo(this, apiVersion, GetRoutePrefix(under));
            }

            /// <summary>
            /// Converts this definition into the public ApiService form, together with the property
            /// names that use it.
            /// </summary>
            public ApiService CreateApiService(IReadOnlyList<string> endpointNames)
            {
                return new ApiService(Name, Hosting, Subdomain, RoutePrefixes, endpointNames);
            }

            /// <summary>
            /// Without `under`, the service needs at least one route prefix, because the first one
            /// is used.
            /// </summary>
            private string GetRoutePrefix(string under)
            {
                return under ?? RoutePrefixes[0];
            }
        }

        /// <summary>
        /// Common shape of the per-property defaults. Uri may be a relative gateway path or a full
        /// address, and may change between reads for environment- or subscription-based entries.
        /// </summary>
        private interface IDefaultUriInfo
        {
            ServiceDefinition Service { get; }
            string Uri { get; }
            byte ApiVersion { get; }
            string AcceptHeader { get; }
        }

        /// <summary>
        /// A description whose address is fixed at construction. Uri is virtual so
        /// SubscriptionUriInfo can fill in its placeholder on each read.
        /// </summary>
        private class StaticDefaultUriInfo : IDefaultUriInfo
        {
            public ServiceDefinition Service { get; }
            public virtual string Uri { get; }
            public byte ApiVersion { get; }
            public string AcceptHeader { get; }

            public StaticDefaultUriInfo(
                ServiceDefinition service,
                byte apiVersion,
                string uri,
                string acceptHeader = "")
            {
                Service = service;
                Uri = uri;
                ApiVersion = apiVersion;
                AcceptHeader = acceptHeader;
            }
        }

        /// <summary>
        /// A description whose address is chosen on every read from the stage setting and the
        /// current region, using the lookup table built by CreateEnvironmentBasedUri.
        /// </summary>
        private sealed class EnvironmentBasedDefaultUriInfo : IDefaultUriInfo
        {
            /// <summary>
            /// Its own copy of the region. It is either pinned to US or updated by the
            /// ApiUrisChanged handler attached in the constructor.
            /// </summary>
            private SubscriptionRegion subscriptionRegion;
            private readonly IDictionary<(bool, SubscriptionRegion), string> uriLookupDictionary;
            private readonly INetworkEnvironmentSettingsSource networkEnvironmentSettingsSource;
            public ServiceDefinition Service { get; }

            /// <summary>
            /// UseStage is read on every access, so switching the network environment takes effect
            /// without rebuilding this object.
            /// </summary>
            public string Uri => uriLookupDictionary[(networkEnvironmentSettingsSource.UseStage, subscriptionRegion)];

            public byte ApiVersion { get; }
            public string AcceptHeader { get; }

            public EnvironmentBasedDefaultUriInfo(
                ServiceDefinition service,
                byte apiVersion,
                bool alwaysUseUsUri,
                SubscriptionRegion subscriptionRegion,
                IDictionary<(bool, SubscriptionRegion), string> uriLookupDictionary,
                INetworkEnvironmentSettingsSource networkEnvironmentSettingsSource,
                IApiUris apiUris,
                string acceptHeader = "")
            {
                this.subscriptionRegion = subscriptionRegion;
                this.uriLookupDictionary = uriLookupDictionary;
                this.networkEnvironmentSettingsSource = networkEnvironmentSettingsSource;
                Service = service;
                ApiVersion = apiVersion;
                AcceptHeader = acceptHeader;

                // Pinned endpoints ignore the starting region and never subscribe, because their
                // table has only US entries.
                if (alwaysUseUsUri)
                {
                    this.subscriptionRegion = SubscriptionRegion.US;
                    return;
                }

                // The handler stays attached for the lifetime of the ApiUris instance, which keeps
                // this description's region in step with the session.
                apiUris.ApiUrisChanged += (_, newSubscription) =>
                {
                    this.subscriptionRegion = newSubscription.region;
                };
            }
        }

        /// <summary>
        /// A description whose stored path contains "{subscriptionId}". The current subscription id
        /// is substituted on every read.
        /// </summary>
        private sealed class SubscriptionUriInfo : StaticDefaultUriInfo
        {
            private string subscriptionId;
            /// <summary>
            /// For example, "/translate/v1/{subscriptionId}/glossary" with id "abc" becomes
            /// "/translate/v1/abc/glossary".
            /// </summary>
            public override string Uri => base.Uri.Replace("{subscriptionId}", subscriptionId);

            public SubscriptionUriInfo(
                ServiceDefinition service,
                byte apiVersion,
                string endPoint,
                string subscriptionId,
                IApiUris apiUris) : base(service, apiVersion, endPoint)
            {
                this.subscriptionId = subscriptionId;

                // Updates the id whenever the session reports a new subscription. The next read of
                // Uri, including the path used for override matching, reflects it.
                apiUris.ApiUrisChanged += (_, newSubscription) =>
                {
                    this.subscriptionId = newSubscription.subscriptionId;
                };
            }
        }
    }
}
