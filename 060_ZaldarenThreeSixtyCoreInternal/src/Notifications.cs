/*
 * Manages the notification feed: a synchronizer downloads the manifest and saves it with its shown
 * ids carried over, and Notifications reads that saved manifest to report unseen, unexpired
 * notifications as JSON and records which ones were seen. Both read and write one ITypePersistence
 * store of INotificationManifest, so what the synchronizer saves is what later reads return. When
 * the injected synchronizer signals completion, Notifications rebuilds the available list and
 * raises Updated with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Threading;
using Newtonsoft.Json;
using Serilog;
using SerilogTracing;
using static System.StringComparison;

namespace Zaldaren.ThreeSixty.Core.Internal;

using EventArgs = System.EventArgs;

internal sealed class Notification
{
    /// <summary>
    /// Under Newtonsoft rules, Required.Always means the key must be present and non-null when
    /// deserializing, while Required.DisallowNull on Url lets the key be omitted but not set to
    /// null.
    /// </summary>
    [JsonProperty(Required = Required.Always)]
    public String? Id { get; set; }

    [JsonProperty(Required = Required.Always)]
    public String? Title { get; set; }

    [JsonProperty(Required = Required.Always)]
    public String? Description { get; set; }

    [JsonProperty(Required = Required.DisallowNull)]
    public Uri? Url { get; set; }

    [JsonProperty(Required = Required.Always)]
    public DateTime ValidUntil { get; set; }

    /// <summary>
    /// No Required setting, so ProductChannels may be missing or null.
    /// </summary>
    [JsonProperty]
    public String[]? ProductChannels { get; set; }
}

internal sealed class NotificationManifest : INotificationManifest
{
	[JsonProperty(Required = Required.Always)]
	public List<Notification>? Notifications { get; set; }

	/// <summary>
	/// The initializer gives an empty set whenever nothing else assigns this property.
	/// </summary>
	[JsonProperty]
    public HashSet<String> ShownNotificationIds { get; set; } = new();
}

internal sealed class Notifications : INotifications
{
    /// <summary>
    /// A single permit, so MarkShownAsync calls on this instance do their load, add and save one at
    /// a time and cannot overwrite each other's additions.
    /// </summary>
    private readonly AsyncSemaphore saveSemaphore = new(1);
    private readonly ITypePersistence<INotificationManifest> notificationsPersistence;
    private readonly ILogger logger;

	private readonly ISerializer serializer;

	public Notifications(ISynchronizer notificationManifestSynchronizer,
                         ITypePersistence<INotificationManifest> notificationsPersistence,
                         IErrorReporter errorReporter,
                         ILogger logger)
    {
        this.notificationsPersistence = notificationsPersistence;
        this.logger = logger;
        this.serializer = new RubyCaseJsonConvertSerializer();

        // The lambda runs as async void, so an exception could not reach the event raiser; it is
        // caught, logged and reported here.
        notificationManifestSynchronizer.SynchronizationCompleted += async (_, _) =>
        {
            try
            {
                // Copied to a local so the null check and the call use the same delegate; with no
                // subscribers the manifest is not read at all.
                EventHandler<EventArgs<String>>? updated = this.Updated;
                if (updated != null)
                {
                    String notification = await this.GetAvailableNotificationsAsync().ConfigureAwait(false);
                    updated(this, EventArgs.Create(notification));
                }
            }
            catch (Exception exception)
            {
                logger.Error(exception, $"Error handling {nameof(notificationManifestSynchronizer)}.{nameof(notificationManifestSynchronizer.SynchronizationCompleted)} event");
                await errorReporter.SendSilentlyAsync(exception).ConfigureAwait(false);
            }
        };
    }

    public event EventHandler<EventArgs<String>>? Updated;

    public async Task<String> GetAvailableNotificationsAsync()
    {
        using LoggerActivity activity = this.logger.StartActivity("GetAvailableNotificationsAsync");

        INotificationManifest? manifest;
        List<Notification> availableNotifications = new();
        // With no saved manifest the empty list is what gets serialized and returned.
        if (this.notificationsPersistence.Exists)
        {
            this.logger.Information("Loading notifications manifest from disk");
            manifest = await this.notificationsPersistence.LoadAsync().ConfigureAwait(false);
            // Keeps notifications whose id is not in ShownNotificationIds and whose ValidUntil is
            // later than now; for ids a, b and c where b was shown and c has expired, only a
            // remains.
            availableNotifications = manifest.Notifications!.Where(notification => !manifest.ShownNotificationIds.Contains(notification.Id!) && notification.ValidUntil > DateTime.UtcNow).ToList();

            this.logger.Information("Found {AvailableNotificationsCount} available notifications", availableNotifications.Count);
        }

        return this.serializer.Serialize(availableNotifications);
    }

    public async Task MarkShownAsync(String notificationId)
    {
        using LoggerActivity activity = this.logger.StartActivity("MarkShownAsync");

        await this.saveSemaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            this.logger.Information("Loading notifications manifest from disk");
            INotificationManifest notificationManifest = await this.notificationsPersistence.LoadAsync().ConfigureAwait(false);
            // Adding to a HashSet means repeated calls for the same id leave a single entry.
            notificationManifest.ShownNotificationIds.Add(notificationId);

            this.logger.Information("Saving notifications manifest from disk");
            await this.notificationsPersistence.SaveAsync(this.serializer.Serialize(notificationManifest)).ConfigureAwait(false);
        }
        finally
        {
            // Released in finally so a failed load or save does not leave later callers waiting.
            this.saveSemaphore.Release();
        }
    }
}

/// <summary>
/// Fetches the notification manifest as raw JSON and saves it through the persistence shared with
/// Notifications.
/// </summary>
internal sealed class NotificationManifestSynchronizer : ManifestSynchronizer<INotificationManifest, String>
{
    private readonly ISerializer serializer;

    public NotificationManifestSynchronizer(ITypePersistence<INotificationManifest> manifestPersistence,
                                            IApiUris apiUris,
                                            Func<VersionedUri, ISerializer, IJsonClient<String>> clientFactory)
        : base(_ => new NullSynchronizer(), manifestPersistence, clientFactory(apiUris.Notifications, new DummySerializer()))
    {
        this.serializer = new RubyCaseJsonConvertSerializer();
    }

    protected override async Task UpdateManifestAsync()
    {
        IJsonResponse<String> response = await this.manifestClient.GetAsync().ConfigureAwait(false);
        // A null or empty body returns early, leaving the saved manifest and its shown ids
        // untouched.
        if (String.IsNullOrEmpty(response.RawJson))
        {
            return;
        }

        NotificationManifest manifest = this.serializer.Deserialize<NotificationManifest>(response.RawJson);

        if (this.manifestPersistence.Exists)
        {
            // Keeps only stored shown ids that still match a notification in the new manifest,
            // compared case-insensitively; stored {a, b} against new ids A and c keeps {a}.
            // Without a saved manifest, the ids from the download stand as they are.
            manifest.ShownNotificationIds = new HashSet<String>((await this.manifestPersistence.LoadAsync().ConfigureAwait(false)).ShownNotificationIds.Where(notificationId => manifest.Notifications!.Any(notification => notification.Id!.Equals(notificationId, OrdinalIgnoreCase))));
        }

        await this.manifestPersistence.SaveAsync(this.serializer.Serialize(manifest)).ConfigureAwait(false);
    }
}
