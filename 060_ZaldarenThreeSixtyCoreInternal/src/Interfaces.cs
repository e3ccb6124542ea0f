/*
 * Declares the internal contracts for asset downloading and resizing, synchronization, backups,
 * persisted-asset storage, sign-in, subscriptions and team slides; it holds no implementations. A
 * downloader is built from a per-asset download factory plus a cap on active downloads. It hands
 * callers only the public IAssetDownload view of each download it creates. Several synchronizer
 * contracts extend ISynchronizer and add a task that callers can await. Subscriptions are built
 * from raw token strings and then checked by a verifier that returns a sign-in result with a
 * reason. Persisted-asset stores pair each asset with a thumbnail, and both carry a URL and a
 * checksum.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Threading;

namespace Zaldaren.ThreeSixty.Core.Internal
{
	/// <summary>
	/// The second overload takes an explicit AssetDownloadType, while the first leaves the download
	/// type to the implementation.
	/// </summary>
	internal interface IApiAssetDownloadFactory
	{
		IApiAssetDownload Create(IDownloadableAsset asset);
		IApiAssetDownload Create(IDownloadableAsset asset, AssetDownloadType assetDownloadType);
	}

	/// <summary>
	/// Extends the public download contract with a cancellation flag, an awaitable execution entry
	/// point and a way to force foreground downloading.
	/// </summary>
	internal interface IApiAssetDownload : IAssetDownload
	{
		bool Canceled { get; }

		Task ExecuteAsync();
		void ForceForegroundDownload();
	}

	internal interface IAssetDownloaderFactory
	{
		/// <summary>
		/// The per-asset factory and the active-download cap are fixed when the downloader is
		/// created, so callers choose how each IApiAssetDownload is built and how many may be
		/// active.
		/// </summary>
		IAssetDownloader Create(IApiAssetDownloadFactory apiAssetDownloadFactory, int maximumActiveDownloads);
	}

	internal interface IAssetDownloader
	{
		/// <summary>
		/// The event arguments carry the newly created download.
		/// </summary>
		event EventHandler<EventArgs<IAssetDownload>> AssetDownloadCreated;

		IEnumerable<IAssetDownload> PendingDownloads { get; }
		IEnumerable<IAssetDownload> ActiveDownloads { get; }

		/// <summary>
		/// The return type is the public IAssetDownload, so users of the downloader never see
		/// ExecuteAsync or ForceForegroundDownload.
		/// </summary>
		IAssetDownload Create(IDownloadableAsset asset);
		IAssetDownload Create(IDownloadableAsset asset, AssetDownloadType assetDownloadType);

		void CancelAll();
	}

	internal interface IAssetResizer
	{
		Task<DownloadResult> CreateAsync(IResizeableAsset asset);
	}

	internal interface IAssetSynchronizer
	{
		/// <summary>
		/// The two overloads differ only in the delegate type. Taking a factory delegate instead of
		/// an instance leaves it to the implementation to decide when to create a downloadable or a
		/// resizeable asset.
		/// </summary>
		Task SynchronizeAsync(
			IEnumerable<IAsset> persistedAssets,
			string checksum,
			Func<IDownloadableAsset> createDownloadableAsset);

		Task SynchronizeAsync(
			IEnumerable<IAsset> persistedAssets, 
			string checksum, 
			Func<IResizeableAsset> createResizeableAsset);
	}

	internal interface IBackupDirectoryCleaner
	{
		Task CleanAsync();
	}

	internal interface IBackups
	{
		/// <summary>
		/// The package upload reports integer progress and accepts cancellation; CreateBackupAsync
		/// accepts neither.
		/// </summary>
		Task<string> UploadPackageAsync(
			string filePath,
			IProgress<int> progress,
			CancellationToken cancellationToken);

		Task<string> CreateBackupAsync(BackupMetadata metadata);
	}

	internal interface IChecksumCalculator
	{
		string Calculate(Stream stream);
	}

	internal interface IContainerNames
	{
		string ManifestsContainer { get; }
		string CharacterManifest { get; }
		string TemplateManifest { get; }
		string ReviewManifest { get; }
		string ProductManifest { get; }
		string TeamMediaFolderManifest { get; }
		string TeamFolderManifest { get; }
		string TeamTemplateManifest { get; }
		string NotificationManifest { get; }

		string ContentLibraryCharacters { get; }
		string ContentLibraryTemplates { get; }

		string Review { get; }
		string ReviewBackups { get; }

		string TeamMediaFolders { get; }
		string TeamTemplates { get; }

	}

	/// <summary>
	/// Raw holds the unparsed response, and IsError together with Exception report a failure in
	/// place of throwing from the call.
	/// </summary>
	internal interface IDiscoveryResponse
	{
		string TokenEndpoint { get; }
		string Raw { get; }
		bool IsError { get; }
		Exception Exception { get; }
	}
	
	internal interface IDownloaderSelector
	{
		IDownloader Get(IDownloadableAsset asset);
	}

	internal interface IEventedProgressFactory
	{
		IEventedProgress<T> Create<T>();
	}

	/// <summary>
	/// Pairs IProgress&lt;T&gt;.Report with an event, so any number of subscribers can observe
	/// values reported through a single progress object.
	/// </summary>
	internal interface IEventedProgress<T> : IProgress<T>
	{
		event EventHandler<T> ProgressChanged;
	}

	/// <summary>
	/// Extends IDisposable, so whoever obtains the client is responsible for disposing of it.
	/// </summary>
	internal interface IIdentityModelDiscoveryClient : IDisposable
	{
		Task<IDiscoveryResponse> GetAsync();
	}

	internal interface IJwtHelper
	{
		IJwtSecurityToken CreateToken(string jwtEncodedString);
	}

	internal interface IMachineId
	{
		string Id { get; }
	}

	internal interface IMachineIdComparer
	{
		bool AreMatch(string firstId, string secondId);
	}

	internal interface IManifestContainer<TImplementor>
	{
		List<TImplementor> ToList();
	}

	internal interface IMediaTypeValidator
	{
		IEnumerable<string> AllValid { get; }

		bool IsValid(string mediaType);
	}

	internal interface INetworkEnvironmentSettingsFactory
	{
		INetworkEnvironment CreateSettings(bool useStage);
	}

	internal interface INotificationManifest
	{
		HashSet<string> ShownNotificationIds { get; }
		List<Notification> Notifications { get; }
	}

	internal interface IOfflineValidator
	{
		bool LastRunExists { get; }
		bool Validate(DateTimeOffset validFrom);
		Task<bool> IsOfflineAllowedAsync(DateTimeOffset validUntil);
		Task ResetAsync();
	}

	/// <summary>
	/// Shares its name with the public Api interface it extends, so the base must be fully
	/// qualified; otherwise the unqualified name would resolve to this interface itself. It adds
	/// setting the tokens and the token endpoint, and clearing them.
	/// </summary>
	internal interface IOidc : Zaldaren.ThreeSixty.Api.IOidc
	{
		void UpdateConfiguration(string accessToken, string idToken, string refreshToken, string tokenEndpoint);
		void Clear();
	}

	internal interface IPartialSynchronizer : ISynchronizer
	{
		/// <summary>
		/// Exposes the inner synchronization as a Task, so callers can await it separately from
		/// PartialSynchronizeAsync.
		/// </summary>
		Task SubSynchronization { get; }
		Task PartialSynchronizeAsync();
	}

	/// <summary>
	/// Equality is declared against IPersistedAsset, and each asset carries both a main URL with
	/// its MD5 checksum and a thumbnail URL with its checksum.
	/// </summary>
	internal interface IPersistedAsset : IEquatable<IPersistedAsset>
	{
		string Id { get; }
		Uri Url { get; }
		string Md5Checksum { get; }

		Uri ThumbnailUrl { get; }
		string ThumbnailMd5Checksum { get; }
	}

	/// <summary>
	/// The `in` modifier makes the store contravariant, so a store written for a base
	/// persisted-asset type can be used where a store for a derived type is expected.
	/// </summary>
	internal interface IPersistedAssetStore<in TPersistedAsset> 
		where TPersistedAsset : IPersistedAsset
	{
		bool AnyAssetVersionExists(TPersistedAsset asset);
		bool AreMatch(IAsset first, IAsset second);

		IDownloadableAsset CreateDownloadableAsset(TPersistedAsset asset);
		IDownloadableAsset CreateDownloadableThumbnail(TPersistedAsset asset);
		/// <summary>
		/// This overload builds a downloadable from a raw path, checksum, type and URI, without
		/// needing a persisted-asset instance.
		/// </summary>
		IDownloadableAsset CreateDownloadableAsset(IPersistencePath persistencePath, string checksum, DownloadableAssetType assetType, Uri uri);

		IEnumerable<IAsset> LoadAllAssets(TPersistedAsset asset);
		IEnumerable<IAsset> LoadAllThumbnails(TPersistedAsset asset);
		IAsset LoadAsset(TPersistedAsset asset);
		IAsset LoadThumbnail(TPersistedAsset asset);

		IEnumerable<IAsset> LoadAllAssets(IPersistencePath containerPath);
		IAsset LoadAsset(IPersistencePath itemPath);

		void DeleteAsset(TPersistedAsset asset);

		IPersistencePath GetContainerPath(TPersistedAsset asset);
		IPersistencePath GetThumbnailContainerPath(TPersistedAsset asset);
		IPersistencePath GetThumbnailPath(TPersistedAsset asset);
		IPersistencePath GetAssetContainerPath(TPersistedAsset asset);
		IPersistencePath GetAssetPath(TPersistedAsset asset);
		IPersistencePath GetFullPath(IPersistencePath assetPath);
	}

	/// <summary>
	/// Like IPartialSynchronizer, exposes an awaitable sub-synchronization alongside the load and
	/// update calls.
	/// </summary>
	internal interface IPersistenceWithSubSynchronization<T>
	{
		Task SubSynchronization { get; }
		Task<T> LoadAsync();
		Task UpdateAsync();


	}

	internal interface IProductManifestSynchronizer : ISynchronizer
	{
		Task SynchronizationTask { get; }
	}

	internal interface IRetryingSynchronizer
	{
		void Start();
		void Cancel();
	}

	internal interface IReviewItemAssetFactory
	{
		/// <summary>
		/// requireResized defaults to false, so callers that omit it accept a thumbnail that has
		/// not been resized.
		/// </summary>
		IAsset LoadThumbnail(IReviewItemMeta reviewItemMeta, bool requireResized = false);
		IResizeableAsset CreateThumbnail(IReviewItemMeta reviewItemMeta);
	}

	/// <summary>
	/// Unlike the surrounding contracts this one is public, and it adds an event that carries the
	/// metadata of each newly created review item.
	/// </summary>
	public interface IReviewItemPublisherWithNotification : IReviewItemPublisher
	{
		event EventHandler<IReviewItemMeta> NewReviewItemCreated;
	}

	internal interface IReviewItemUploadProgress
	{
		IProgress<int> ThumbnailProgress { get; }
		IProgress<int> PackageProgress { get; }
	}

	internal interface IReviewItemUploadProgressFactory
	{
		/// <summary>
		/// Takes the content and thumbnail sizes as longs together with a single total progress,
		/// and returns separate progress sinks for the thumbnail and the package.
		/// </summary>
		IReviewItemUploadProgress Create(long contentSize, long thumbnailSize, IProgress<int> totalProgress);
	}

	/// <summary>
	/// A store of string values keyed by name; Exists, Delete and Clear are synchronous, while load
	/// and save are asynchronous.
	/// </summary>
	internal interface ISignInPersistence
	{
		Task<string> LoadAsync(string name);
		Task SaveAsync(string name, string value);
		bool Exists(string name);
		void Delete(string name);
		void Clear();
	}


	internal interface ISignOut
	{
		Task<SessionStateChange> SignOutAsync(ISession session);
	}

	internal interface ISubscription
	{
		DateTimeOffset OfflineFrom { get; }
		DateTimeOffset OfflineUntil { get; }
		DateTimeOffset? TrialExpiration { get; }
		SubscriptionRegion Region { get; }
		SubscriptionState State { get; }
		SubscriptionType Type { get; }

		bool IsReachEnabled { get; }
		bool IsTeamAdmin { get; }
		bool IsWellFormed { get; }
		bool IsPublishToReviewEnabled { get; }
		bool IsTeamSlidesEnabled { get; }
		bool IsTeamMediaEnabled { get; }
		bool IsRiseEnabled { get; }
		bool IsTextToSpeechEnabled { get; }

		string SubscriptionId { get; }
		string UserId { get; }
		Task<bool> IsOfflineAllowedAsync();
	}

	internal interface ISubscriptionFactory
	{
		ISubscription Create(string subscriptionTokenRaw, string accessTokenRaw);
	}

	internal interface ISubscriptionVerifier
	{
		/// <summary>
		/// Returns the sign-in result together with the reason for it.
		/// </summary>
		Task<(SignInResult SignInResult, string Reason)> VerifyAsync(ISubscription subscription,
		                                                                       string userId);
	}

	internal interface ISynchronizer
	{
		event EventHandler<System.EventArgs> SynchronizationCompleted;
		/// <summary>
		/// The token defaults to none, so callers that omit it get a synchronization that cannot be
		/// canceled.
		/// </summary>
		Task SynchronizeAsync(CancellationToken cancellationToken = default);
	}

	internal interface ITaskFactory
	{
		/// <summary>
		/// Abstracts the delay behind an interface, so code that waits between attempts can be
		/// driven without real time passing.
		/// </summary>
		Task Delay(TimeSpan delay, CancellationToken token = default);
	}

	internal interface ITeamFolder
	{
		string Id { get; }
		string Name { get; }
	}

	internal interface ITeamProfile
	{
		string FirstName { get; }
		string LastName { get; }
	}

	internal interface ITeamSlide
	{
		string Id { get; }
		string SourceId { get; }
		string Name { get; }
		string SearchText { get; }
		IApiAsset Thumbnail { get; }
	}

	/// <summary>
	/// Team-slide manifests carry a Version through IVersioned, alongside their folders and
	/// templates.
	/// </summary>
	internal interface ITeamSlidesManifest : IVersioned
	{
		IEnumerable<ITeamFolder> Folders { get; }
		IEnumerable<ITeamTemplate> Templates { get; }
	}

	internal interface ITeamTemplate : IPackageMeta
	{
		string SourceId { get; }
		string UserId { get; }
		string FolderId { get; }
		string Description { get; }
		int Width { get; }
		int Height { get; }
		IApiAsset Thumbnail { get; }
		IEnumerable<ITeamSlide> Slides { get; }
		bool Archived { get; }
		ITeamProfile UserProfile { get; }
	}

	internal interface ITeamTemplatesAssetFactory : IPackageAssetFactory<ITeamTemplate>
	{
		IAsset LoadThumbnail(ITeamTemplate teamTemplate);
		IAsset LoadThumbnail(ITeamSlide teamSlide);

		IEnumerable<IAsset> LoadAllThumbnails(ITeamTemplate teamTemplate);
		IEnumerable<IAsset> LoadAllSlideThumbnails(ITeamSlide teamSlide);

		IDownloadableAsset CreateThumbnail(ITeamTemplate teamTemplate);
		IDownloadableAsset CreateSlideThumbnail(ITeamTemplate teamTemplate, ITeamSlide teamSlide);
	}

	internal interface ITimeReference
	{
		bool LastRunExists { get; }

		Task<DateTimeOffset> GetLatestAsync();
		/// <summary>
		/// SetLatestAsync takes no argument, so the implementation chooses the time value it
		/// records.
		/// </summary>
		Task SetLatestAsync();
	}

	internal interface IVersioned
	{
		string Version { get; }
	}
}
