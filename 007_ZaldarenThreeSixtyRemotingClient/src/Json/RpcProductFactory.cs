/*
 * Presents the remote product catalogue and its downloads through the local product factory,
 * library and localizer interfaces. Queries block on RPC helper calls through the
 * JoinableTaskFactory. SynchronizationTask, GetVersionStatusAsync and GetValidCertificatesAsync
 * return the helper's task unchanged. Helper events are raised again with this object as sender.
 * The Updated event also drops the cached meta list, so the next read of Metas fetches it again.
 * Only the typed download events are raised; the string-keyed ones accept handlers and discard
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
	internal sealed class RpcProductFactory : IProductFactory, IPackageFactory<IProductMeta>, IProductLibrary, IPackageLibrary<IProductMeta>, ILocalizer
	{
		/// <summary>
		/// Holds the meta list fetched by Metas; null means it has not been fetched yet or was
		/// cleared by a helper Updated event.
		/// </summary>
		private List<RpcProductMeta> cachedMetas;
		private readonly JoinableTaskFactory jtf;
		private readonly IRpcProductFactoryHelper helper;

		public RpcProductFactory(RpcClient client, JoinableTaskFactory jtf)
		{
			this.jtf = jtf;
			helper = client.GetRpcImplementation<IRpcProductFactoryHelper>();

			// Each helper event is wrapped in new EventArgs with this object as sender, so
			// subscribers never see the proxy as sender.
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
			helper.Updated += (sender, args) =>
			{
				// Clearing the cache before raising Updated means a handler that reads Metas
				// already gets a freshly fetched list.
				this.cachedMetas = null;
				this.Updated?.Invoke(this, args);
			};
		}

		public event EventHandler<EventArgs<string>> DownloadCreated
		{
            // Add and remove store no handler, so subscribers to this event are never called;
            // downloads are reported only through the typed events.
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
		public event EventHandler<System.EventArgs> Updated;

		public ILocalizer Localizer
		{
			get { return this; }
		}

		public bool IsValid => this.jtf.Run(() => this.helper.GetIsValidAsync());

		/// <summary>
		/// The first read blocks on the remote call and stores the list; later reads return that
		/// same list until Updated clears it.
		/// </summary>
		public IEnumerable<IProductMeta> Metas => this.cachedMetas ??= this.jtf.Run(() => this.helper.GetMetasAsync());

		public System.Threading.Tasks.Task SynchronizationTask
		{
			// Each read starts a new helper call and returns its task without blocking.
			get { return this.helper.SynchronizationAsync(); }
		}

		public bool HasLocalization(string name)
		{
			return this.jtf.Run(() => this.helper.HasLocalizationAsync(name));
		}

		public string GetLocalization(string name)
		{
			return this.jtf.Run(() => this.helper.GetLocalizationAsync(name));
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

		public string GetInstallerPath(string productId)
		{
			return jtf.Run(() => this.helper.GetInstallerPathAsync(productId));
		}

		public System.Threading.Tasks.Task<string> GetVersionStatusAsync()
		{
			return this.helper.GetVersionStatusAsync();
		}

        public System.Threading.Tasks.Task<string> GetValidCertificatesAsync(string thumbprint)
        {
			return this.helper.GetValidCertificatesAsync(thumbprint);
		}

		IPackageLibrary<IProductMeta> IPackageFactory<IProductMeta>.Library => this;

		IProductLibrary IProductFactory.Library => this;
	}
}
