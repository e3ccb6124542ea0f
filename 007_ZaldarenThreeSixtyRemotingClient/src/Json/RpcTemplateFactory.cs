/*
 * Presents the remote template catalogue through local factory, library, slide renderer, localizer
 * and template file interfaces. Most queries block on RPC helper calls through the
 * JoinableTaskFactory; the Async members return or await the helper's task instead. Two caches are
 * kept. The meta list is dropped on each removal or unpublish. The per-name localization cache is
 * never cleared. Create returns a file whose path comes from the helper, and disposing it deletes
 * that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using System.Collections.Concurrent;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
	internal sealed class RpcTemplateFactory : ITemplateFactory, IPackageFactory<ITemplateMeta>, ITemplateLibrary, IContentLibraryPackageLibrary<ITemplateMeta>, IPackageLibrary<ITemplateMeta>, ITemplateFileFactory, ISlideMetaRenderer, IAsyncSlideMetaRenderer, ILocalizer, IEnhancedFactory
	{
		/// <summary>
		/// Meta list fetched by Metas; it is null until the first read and again after Removed or
		/// Unpublished.
		/// </summary>
		private List<RpcTemplateMeta> cachedMetas;
		private readonly JoinableTaskFactory jtf;
		private readonly IRpcTemplateFactoryHelper helper;

		public RpcTemplateFactory(RpcClient client, JoinableTaskFactory jtf)
		{
			this.jtf = jtf;
			this.helper = client.GetRpcImplementation<IRpcTemplateFactoryHelper>();

			helper.TypedDownloadCreated += (sender, args) =>
			{
				this.TypedDownloadCreated?.Invoke(this, EventArgs.Create(args.Download));
			};
			helper.TypedDownloadProgressed += (sender, args) =>
			{
				this.TypedDownloadProgressed?.Invoke(this, EventArgs.Create(args.Download, args.Progress));
			};
			helper.TypedDownloadCompleted += (sender, args) =>
			{
				this.TypedDownloadCompleted?.Invoke(this, EventArgs.Create(args.Download, args.Status));
			};
			// Removal and unpublishing both change which templates exist, so the cached list is
			// dropped before subscribers are told.
			helper.Removed += (sender, args) =>
			{
				this.cachedMetas = null;
				this.Removed?.Invoke(this, args);
			};
			helper.Unpublished += (sender, args) =>
			{
				this.cachedMetas = null;
				this.Unpublished?.Invoke(this, args);
			};
		}

		/// <summary>
		/// Handlers given here are discarded and never called; only the typed download events are
		/// raised.
		/// </summary>
		public event EventHandler<EventArgs<string>> DownloadCreated
		{
			add
			{
				// ignore
			}
			remove
			{
				// ignore
			}
		}

		public event EventHandler<EventArgs<string, int>> DownloadProgressed
		{
			add
			{
				// ignore
			}
			remove
			{
				// ignore
			}
		}

		public event EventHandler<EventArgs<string, DownloadResultStatus>> DownloadCompleted
		{
			add
			{
				// ignore
			}
			remove
			{
				// ignore
			}
		}

		public event EventHandler<EventArgs<Download>> TypedDownloadCreated;
		public event EventHandler<EventArgs<Download, int>> TypedDownloadProgressed;
		public event EventHandler<EventArgs<Download, DownloadResultStatus>> TypedDownloadCompleted;

		public event EventHandler<EventArgs<string>> Removed;
		public event EventHandler<EventArgs<string>> Unpublished;

		public ITemplateFileFactory TemplateFileFactory => this;
		
		public ISlideMetaRenderer SlideMetaRenderer => this;
		
		public ILocalizer Localizer => this;

		public bool IsValid => this.jtf.Run(() => this.helper.GetIsValidAsync());

		/// <summary>
		/// The first read blocks on the remote call and keeps the list; later reads reuse it until
		/// a Removed or Unpublished event clears it.
		/// </summary>
		public IEnumerable<ITemplateMeta> Metas => this.cachedMetas ??= this.jtf.Run(() => this.helper.GetMetasAsync());

		public IEnumerable<IFilter> Filters => this.jtf.Run(() => this.helper.GetFiltersAsync());

		public IEnumerable<IFilter> SlideFilters => this.jtf.Run(() => this.helper.GetSlideFiltersAsync());

		/// <summary>
		/// Maps a localization name to its text for the life of this object; entries are never
		/// removed or refreshed.
		/// </summary>
		private readonly ConcurrentDictionary<string, string> localizationCache = new ConcurrentDictionary<string, string>();

		public bool HasLocalization(string name)
		{
			// This does not check the cache, so it makes a remote call even for names
			// GetLocalization has already stored.
			return this.jtf.Run(() => this.helper.HasLocalizationAsync(name));
		}

		public string GetLocalization(string name)
		{
			// A miss blocks on the remote call and stores the result. If two threads miss the same
			// name at once, both may call the helper, but only one value is kept.
			return this.localizationCache.GetOrAdd(name, key => this.jtf.Run(() => this.helper.GetLocalizationAsync(key)));
		}
		
		public Task<Dictionary<string, string>> GetLocalizationsAsync(string[] localizedStrings)
		{
			// The batch lookup goes straight to the helper and neither reads nor fills the cache.
			return this.helper.GetLocalizationsAsync(localizedStrings);
		}

		public bool IsPublished(string packageId)
		{
			return this.jtf.Run(() => this.helper.IsPublishedAsync(packageId));
		}

		public bool IsDownloaded(string packageId)
		{
			return jtf.Run(() => this.helper.IsDownloadedAsync(packageId));
		}

		public bool IsDownloading(string packageId)
		{
			return jtf.Run(() => this.helper.IsDownloadingAsync(packageId));
		}

		public Task<DownloadState> GetDownloadStateAsync(string packageMetaId)
		{
			return this.helper.GetDownloadStateAsync(packageMetaId);
		}

		public Download GetDownload(string packageId)
		{
			return this.jtf.Run(() => this.helper.GetDownloadAsync(packageId));
		}

		public void CreateDownload(string packageId)
		{
			jtf.Run(() => this.helper.CreateDownloadAsync(packageId));
		}

		public void CancelDownload(string packageId)
		{
			jtf.Run(() => this.helper.CancelDownloadAsync(packageId));
		}

		public bool CanRemove(string packageId)
		{
			return jtf.Run(() => this.helper.CanRemoveAsync(packageId));
		}

		public void Remove(string packageId)
		{
			jtf.Run(() => this.helper.RemoveAsync(packageId));
		}

		public void NotifyInUse(string packageId)
		{
			jtf.Run(() => this.helper.NotifyInUseAsync(packageId));
		}

		public ITemplateFile Create(string templateId, TemplateAspectRatio aspectRatio)
		{
			// The helper returns a file path, which is wrapped so that disposing the result
			// deletes that file.
			return new RpcTemplateFile(jtf.Run(() => this.helper.CreateAsync(templateId, aspectRatio)));
		}

		public Stream Render(string templateId, string slideId)
		{
			byte[] image = jtf.Run(() => this.helper.RenderAsync(templateId, slideId));
			if (image == null) return null;

			return new MemoryStream(image);
		}

		public async Task<Stream> RenderAsync(string templateId, string slideId, CancellationToken cancellationToken)
		{
			// WithCancellation lets the token end the wait early, but the helper call itself
			// receives no token.
			byte[] image = await this.helper.RenderAsync(templateId, slideId).WithCancellation(cancellationToken).ConfigureAwait(false);

			return image == null ? null : new MemoryStream(image);
		}

		#region IContentLibraryPackageLibrary<ITemplateMeta> Members

		bool IContentLibraryPackageLibrary<ITemplateMeta>.IsValid(string packageId)
		{
			return jtf.Run(() => this.helper.IsValidAsync(packageId));
		}

		#endregion

		IPackageLibrary<ITemplateMeta> IPackageFactory<ITemplateMeta>.Library => this;

		ITemplateLibrary ITemplateFactory.Library => this;

		/// <summary>
		/// Owns a file on disk by its path; Dispose is the only member here that removes it.
		/// </summary>
		private sealed class RpcTemplateFile : ITemplateFile, IDisposable
		{
			public RpcTemplateFile(string path)
			{
				this.Path = path;
			}

			public void Dispose()
			{
				try
				{
					// Any error from the delete, such as a missing or locked file, is swallowed so
					// that Dispose never throws.
					File.Delete(this.Path);
				}
				catch (Exception)
				{
					// ignore
				}
			}

			public string Path { get; }
		}
	}
}
