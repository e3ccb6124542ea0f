/*
 * Loads the subscription's primary admin through the users client, downloads the admin's mini
 * avatar into a byte array and caches the result in a volatile field. Later calls return the
 * cached value until ApiUrisChanged fires and clears it, and Dispose removes that handler. A
 * failed or empty load is reported silently and returns an AdminInfo with IsLoaded false. That
 * placeholder is not cached, so the next call tries again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using IAdminService = Zaldaren.ThreeSixty.Remoting.Model.Json.IAdminService;

namespace Zaldaren.ThreeSixty.Remoting.Server.Json;

public sealed class AdminService : IAdminService, IDisposable
{
	private readonly ISubscriptionUsersClient subscriptionUsersClient;
	private readonly IDownloader downloader;
	private readonly Zaldaren.Model.IErrorReporter errorReporter;
	private readonly IApiUris apiUris;
	/// <summary>
	/// Null means not loaded yet. There is no lock, so two concurrent callers can both load, and
	/// the last assignment wins.
	/// </summary>
	private volatile AdminInfo cachedAdminInfo;

	public AdminService(IApiUris apiUris, ISubscriptionUsersClient subscriptionUsersClient, IDownloader downloader, Zaldaren.Model.IErrorReporter errorReporter)
	{
		this.apiUris = apiUris;
		this.subscriptionUsersClient = subscriptionUsersClient;
		this.downloader = downloader;
		this.errorReporter = errorReporter;
		apiUris.ApiUrisChanged += OnApiUrisChanged;
	}

	public async Task<AdminInfo> GetAdminInfoAsync(CancellationToken cancellationToken = default(CancellationToken))
	{
		// The fallback order is cache, then a fresh load, then an unloaded placeholder.
		return cachedAdminInfo ?? await LoadAdminInfoAsync(cancellationToken).ConfigureAwait(false) ?? new AdminInfo
		{
			IsLoaded = false
		};
	}

	public void Dispose()
	{
		apiUris.ApiUrisChanged -= OnApiUrisChanged;
	}

	/// <summary>
	/// The region and token are ignored. Clearing the cache only forces the next GetAdminInfoAsync
	/// to fetch from the new endpoints.
	/// </summary>
	private void OnApiUrisChanged(object sender, (SubscriptionRegion Region, string BearerToken) e)
	{
		cachedAdminInfo = null;
	}

	[SuppressMessage("Usage", "VSTHRD003:Avoid awaiting foreign Tasks")]
	private async Task<AdminInfo> LoadAdminInfoAsync(CancellationToken cancellationToken)
	{
		try
		{
			var user = await subscriptionUsersClient.GetPrimaryAdminAsync(cancellationToken).ConfigureAwait(false);
			if (user == null)
				return null;
			// Null when the user has no avatars, so no download is attempted.
			var url = user.Avatars?.Mini;
			var info = new AdminInfo
			{
				UserId = user.UserId,
				Email = user.Email,
				FirstName = user.FirstName,
				LastName = user.LastName,
				HasAvatar = !string.IsNullOrEmpty(url),
				AvatarMini = await DownloadAvatarAsync(url, cancellationToken).ConfigureAwait(false),
				IsLoaded = true
			};
			// Only complete loads reach the cache.
			cachedAdminInfo = info;
			return info;
		}
		catch (OperationCanceledException) { throw; }
		catch (System.Exception ex)
		{
			// Cancellation is rethrown above. Any other failure is reported without being awaited
			// and yields null, so the caller gets the unloaded placeholder.
			errorReporter.SendSilentlyAsync(ex).Forget();
			return null;
		}
	}

	/// <summary>
	/// Returns null for a null url. An empty url makes the Uri constructor throw, which the
	/// catch-all turns into null, matching HasAvatar false.
	/// </summary>
	private async Task<byte[]> DownloadAvatarAsync(string url, CancellationToken cancellationToken)
	{
		if (url == null)
			return null;
		try
		{
			using (var stream = new MemoryStream())
			{
				// The Progress instance has no handler, so progress reports go nowhere.
				await downloader.DownloadAsync(new System.Uri(url), stream, new Progress<IDownloadProgress>(), cancellationToken).ConfigureAwait(false);
				return stream.ToArray();
			}
		}
		catch (OperationCanceledException) { throw; }
		catch { return null; }
	}
}
