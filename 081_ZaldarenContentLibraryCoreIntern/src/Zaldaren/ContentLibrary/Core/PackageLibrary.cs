/*
 * Tracks a set of package metas from a manifest provider and manages their downloads, turning
 * downloader events into per-package events keyed by meta id. Metas are refreshed whenever the
 * provider raises Updated, and every read passes through the subclass's FilterInvalidMetas.
 * Initialize must run once before the download methods, which call CheckInitialized. It hooks
 * existing downloads and any created later, matching them to metas by checksum. Each finished
 * download is checked with IsPackageValid; if the package is invalid it is deleted and reported as
 * Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using EventArgs = System.EventArgs;

namespace Zaldaren.ContentLibrary.Core
{
	public abstract class PackageLibrary< T > : IPackageLibrary< T >
		where T : IPackageMeta
	{
		private bool initialized;
		private readonly IPackageDownloader< T > packageDownloader;

		/// <summary>
		/// The unfiltered list as last received from the provider; the Metas getter filters it on
		/// each read.
		/// </summary>
		private IEnumerable< T > metas;

		public IEnumerable< T > Metas
		{
			get => FilterInvalidMetas( metas );
			private set => metas = value;
		}

		protected IPackageManifestDataProvider< T > PackageManifestDataProvider { get; }
		protected IPackageAssetFactory< T > PackageAssetFactory { get; }

		protected PackageLibrary( IPackageManifestDataProvider< T > packageManifestDataProvider, IPackageDownloader< T > packageDownloader, IPackageAssetFactory< T > packageAssetFactory )
		{
			this.packageDownloader = packageDownloader;
			PackageAssetFactory = packageAssetFactory;
			PackageManifestDataProvider = packageManifestDataProvider;
			Metas = packageManifestDataProvider.Metas;
			packageManifestDataProvider.Updated += ( sender, args ) =>
			{
				// ToList snapshots the filtered old set before the field is replaced, so
				// OnMetasUpdated can compare it with the new metas.
				var originalMetas = Metas.ToList();
				Metas = packageManifestDataProvider.Metas;

				OnMetasUpdated( originalMetas );
			};
		}

		public void Initialize()
		{
			// A second call would attach the downloader handlers twice, so it throws instead.
			if ( initialized )
			{
				throw new InvalidOperationException( "Package library is already initialized" );
			}

			// Downloads that already exist at initialization only get a Completed handler here;
			// their progress events are not forwarded.
			foreach ( var packageMeta in Metas )
			{
				var download = packageDownloader.Get( packageMeta );
				if ( download != null )
				{
					download.Completed += CreateDownloadCompletedHandler( packageMeta.Id, download );
				}
			}

			packageDownloader.AssetDownloadCreated += ( sender, args ) =>
			{
				var download = args.Value;
				// Matches on the package's MD5 checksum, ignoring case; a download with no
				// matching meta raises no event.
				var packageMeta = Metas.FirstOrDefault( meta => meta.Package.Md5Checksum.Equals( download.Asset.Checksum, StringComparison.OrdinalIgnoreCase ) );
				if ( packageMeta == null )
				{
					return;
				}

				OnDownloadCreated( DownloadEventArgs.Create( packageMeta.Id, download.DownloadType ) );

				// If the task has already ended, the handler runs at once. A task that did not run
				// to completion passes null args, which the handler reports as Failed.
				if ( download.ExecuteTask.IsCompleted )
				{
					CreateDownloadCompletedHandler( packageMeta.Id, download )( this, download.ExecuteTask.Status == TaskStatus.RanToCompletion ? EventArgs.Create( download.ExecuteTask.Result ) : null );
					return;
				}

				download.Progressed += ( progressedSender, progressedArgs ) =>
				{
					OnDownloadProgressed( DownloadEventArgs.Create( packageMeta.Id, download.DownloadType, progressedArgs.Value ) );
				};

				download.Completed += CreateDownloadCompletedHandler( packageMeta.Id, download );
			};

			// Set only after both hooks are in place; if anything above throws, the library stays
			// uninitialized.
			initialized = true;
		}

		public void CancelDownload( string packageId )
		{
			CheckInitialized();

			// FindMatch uses First, so an unpublished id throws InvalidOperationException here and
			// in CreateDownload. The query methods below check IsPublished first.
			packageDownloader.Get( FindMatch( packageId ) )?.Cancel();
		}

		public void CreateDownload( string packageId )
		{
			CheckInitialized();

			CreatePackageDownload( packageId );
		}

		public bool IsDownloaded( string packageId )
		{
			CheckInitialized();

			// True only when a meta with this id exists and the asset factory loads a non-null
			// package for it.
			return IsPublished( packageId ) && PackageAssetFactory.LoadPackage( FindMatch( packageId ) ) != null;
		}

		public bool IsDownloading( string packageId )
		{
			CheckInitialized();

			return IsPublished( packageId ) && packageDownloader.IsDownloading( FindMatch( packageId ) );
		}

		public Download GetDownload( string packageId )
		{
			CheckInitialized();

			if ( !IsPublished( packageId ) )
			{
				return null;
			}

			var download = packageDownloader.Get( FindMatch( packageId ) );
			if ( download == null )
			{
				return null;
			}

			// Returns a new Download value built from the id and the download type, not the
			// downloader's own object.
			return new Download( packageId, download.DownloadType );
		}

		/// <summary>
		/// Needs no initialization; it compares ids ignoring case against the filtered metas.
		/// </summary>
		public bool IsPublished( string packageId )
		{
			return Metas.Any( packageMeta => IsMatch( packageMeta, packageId ) );
		}

		protected void CreatePackageDownload( string packageId )
		{
			packageDownloader.Create( FindMatch( packageId ) );
		}

		protected T FindMatch( string metaId )
		{
			return Metas.First( meta => IsMatch( meta, metaId ) );
		}

		protected T FindMatchOrDefault( string metaId )
		{
			return Metas.FirstOrDefault( meta => IsMatch( meta, metaId ) );
		}

		protected void DeletePackage( T packageMeta )
		{
			CheckInitialized();

			PackageAssetFactory.DeletePackage( packageMeta );
		}

		protected void CheckInitialized()
		{
			if ( !initialized )
			{
				throw new InvalidOperationException( "Package library is not initialized" );
			}
		}

		protected abstract bool IsPackageValid( string packageId );

		protected abstract IEnumerable< T > FilterInvalidMetas( IEnumerable< T > metas );

		protected abstract void OnMetasUpdated( IEnumerable< T > originalMetas );

		/// <summary>
		/// Example: Succeeded with a meta that IsPackageValid rejects deletes the package and
		/// reports Failed. Succeeded with a valid meta reports Succeeded. A meta missing after a
		/// manifest update is logged and reported as Failed.
		/// </summary>
		private EventHandler< EventArgs< DownloadResult > > CreateDownloadCompletedHandler( string packageId, IAssetDownload download )
		{
			return ( sender, args ) =>
			{
				// A null result counts as Failed. The status only moves from Succeeded to Failed, never
				// the other way.
				var downloadResult = args?.Value?.Status ?? DownloadResultStatus.Failed;
				try
				{
					if ( downloadResult != DownloadResultStatus.Succeeded )
					{
						return;
					}

					var packageMeta = FindMatchOrDefault( packageId );
					if ( packageMeta != null && IsPackageValid( packageMeta.Id ) )
					{
						return;
					}

					downloadResult = DownloadResultStatus.Failed;
					if ( packageMeta != null )
					{
						DeletePackage( packageMeta );
					}
					else
					{
						Loggers.ThreeSixtyDownloads.LogError( "DownloadCompletedHandler: Package meta for packageId '{PackageId}' is null! (PackageMetaType: {PackageMetaType})", packageId, typeof( T ).Name );
					}
				}
				catch ( Exception exception )
				{
					Loggers.ThreeSixtyDownloads.LogError( exception,
						"Exception thrown by package library DownloadCompletedHandler for packageId '{PackageId}'; download result: '{DownloadResultStatus}' (PackageMetaType: {PackageMetaType}); exception:",
						packageId,
						args?.Value?.Status,
						typeof( T ).Name );

					downloadResult = DownloadResultStatus.Failed;
				}
				finally
				{
					// Runs on every path, including the early returns and caught exceptions, so
					// each call of the handler ends with OnDownloadCompleted carrying the final
					// status.
					OnDownloadCompleted( DownloadEventArgs.Create( packageId, download.DownloadType, downloadResult ) );
				}
			};
		}

		public event EventHandler< EventArgs< string > > DownloadCreated;
		public event EventHandler< EventArgs< string, int > > DownloadProgressed;
		public event EventHandler< EventArgs< string, DownloadResultStatus > > DownloadCompleted;
		public event EventHandler< EventArgs< Download > > TypedDownloadCreated;
		public event EventHandler< EventArgs< Download, int > > TypedDownloadProgressed;
		public event EventHandler< EventArgs< Download, DownloadResultStatus > > TypedDownloadCompleted;

		private void OnDownloadCreated( EventArgs< Download > eventArgs )
		{
			// Each notifier raises the typed event first, then the string-keyed one built from the
			// same package id.
			TypedDownloadCreated?.Invoke( this, eventArgs );
			DownloadCreated?.Invoke( this, EventArgs.Create( eventArgs.Value.PackageId ) );
		}

		private void OnDownloadProgressed( EventArgs< Download, int > eventArgs )
		{
			TypedDownloadProgressed?.Invoke( this, eventArgs );
			DownloadProgressed?.Invoke( this, EventArgs.Create( eventArgs.Item1.PackageId, eventArgs.Item2 ) );
		}

		private void OnDownloadCompleted( EventArgs< Download, DownloadResultStatus > eventArgs )
		{
			TypedDownloadCompleted?.Invoke( this, eventArgs );
			DownloadCompleted?.Invoke( this, EventArgs.Create( eventArgs.Item1.PackageId, eventArgs.Item2 ) );
		}

		/// <summary>
		/// Ordinal comparison that ignores case, so "PkgA" matches "pkga".
		/// </summary>
		private static bool IsMatch( T meta, string metaId ) => meta.Id.Equals( metaId, StringComparison.OrdinalIgnoreCase );
	}
}
