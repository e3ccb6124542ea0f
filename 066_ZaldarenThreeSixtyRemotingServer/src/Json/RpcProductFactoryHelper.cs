/*
 * Adapts a product factory to the JSON remoting helper interface, building one factory per client
 * from the client's culture and the product metadata provider. Library events are raised again as
 * this helper's own events, with download payloads rewrapped into the remoting argument types and
 * this helper as the sender. Most queries read the library or localizer synchronously and wrap the
 * result in an already completed task. The certificate and version-status calls and the
 * synchronization task pass the library's own tasks through.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Zaldaren.ThreeSixty.Remoting.Server.Json;
using System.Linq;
using System.Collections.Generic;
using Serilog;
using IRpcProductFactoryHelper = Zaldaren.ThreeSixty.Remoting.Model.Json.IRpcProductFactoryHelper;

namespace Zaldaren.ThreeSixty.Remoting.Server.Json
{
    internal sealed class RpcProductFactoryHelper : IRpcProductFactoryHelper
    {
        /// <summary>
        /// Created once in the constructor for this client and used by every member; its library's
        /// events are forwarded for as long as this helper lives.
        /// </summary>
        private readonly IProductFactory productFactory;

        public RpcProductFactoryHelper(
            IClientInfo perClientInfo,
            Func<ILocalizer, IProductFactory> productFactoryFactory,
            Func<CultureInfo, IPackageManifestDataProvider, ILocalizer> consolidatedLocalizerFactory,
            IPackageManifestDataProvider<IProductMeta> productMetaProvider)
        {
            // The localizer is built first from the client's culture and the manifest provider,
            // then handed to the factory delegate, so the factory's Localizer is tied to that
            // client's culture.
            this.productFactory = productFactoryFactory(consolidatedLocalizerFactory(perClientInfo.CultureInfo, productMetaProvider));

            // These subscriptions are made once in the constructor and are not removed here, so
            // the library keeps this helper reachable through the handlers.
            this.productFactory.Library.TypedDownloadCreated += (_, args) =>
            {
                // The null-conditional invoke skips raising when nothing is subscribed to this
                // helper.
                this.TypedDownloadCreated?.Invoke(this, new DownloadCreatedArgs(args.Value));
            };

            this.productFactory.Library.TypedDownloadProgressed += (_, args) =>
            {
                // The library's two-item argument is passed positionally into the progress args,
                // first item first.
                this.TypedDownloadProgressed?.Invoke(this, new DownloadProgressArgs(args.Item1, args.Item2));
            };

            this.productFactory.Library.TypedDownloadCompleted += (_, args) =>
            {
                this.TypedDownloadCompleted?.Invoke(this, new DownloadCompletedArgs(args.Item1, args.Item2));
            };

            this.productFactory.Library.Updated += (_, args) =>
            {
                // The arguments pass through unchanged, but the sender becomes this helper instead
                // of the library.
                this.Updated?.Invoke(this, args);
            };
        }

        /// <summary>
        /// Hands back the library's SynchronizationTask property as it is; nothing here wraps or
        /// awaits it.
        /// </summary>
        public Task SynchronizationAsync()
        {
            return this.productFactory.Library.SynchronizationTask;
        }

        public event EventHandler<DownloadCreatedArgs> TypedDownloadCreated;

        public event EventHandler<DownloadProgressArgs> TypedDownloadProgressed;

        public event EventHandler<DownloadCompletedArgs> TypedDownloadCompleted;

        public event EventHandler<System.EventArgs> Updated;

        public Task<bool> GetIsValidAsync()
        {
            return Task.FromResult(productFactory.IsValid);
        }

        public Task<List<RpcProductMeta>> GetMetasAsync()
        {
            // Builds a new list of remote metas on every call; if the library has no metas the
            // result is an empty list.
            return Task.FromResult(productFactory.Library.Metas.Select(meta => new RpcProductMeta(meta)).ToList());
        }

        public Task<bool> HasLocalizationAsync(string name)
        {
            return Task.FromResult(productFactory.Localizer.HasLocalization(name));
        }

        public Task<string> GetLocalizationAsync(string name)
        {
            return Task.FromResult(productFactory.Localizer.GetLocalization(name));
        }

        public Task<bool> IsPublishedAsync(string packageId)
        {
            return Task.FromResult(productFactory.Library.IsPublished(packageId));
        }

        public Task<bool> IsDownloadedAsync(string packageId)
        {
            return Task.FromResult(productFactory.Library.IsDownloaded(packageId));
        }

        public Task<bool> IsDownloadingAsync(string packageId)
        {
            return Task.FromResult(productFactory.Library.IsDownloading(packageId));
        }

        public Task<Download> GetDownloadAsync(string packageId)
        {
            return Task.FromResult(productFactory.Library.GetDownload(packageId));
        }

        public Task CreateDownloadAsync(string packageId)
        {
            // The download is only requested here and the returned task is already complete, so
            // progress and completion reach callers through the forwarded events.
            this.productFactory.Library.CreateDownload(packageId); return Task.CompletedTask;
        }

        public Task CancelDownloadAsync(string packageId)
        {
            this.productFactory.Library.CancelDownload(packageId); return Task.CompletedTask;
        }

        public Task<string> GetInstallerPathAsync(string packageId)
        {
            return Task.FromResult(productFactory.Library.GetInstallerPath(packageId));
        }

        public Task<string> GetValidCertificatesAsync(string thumbprint)
        {
            // Unlike most queries here, the library's task is returned directly, so its result or
            // fault reaches the caller when it finishes.
            return productFactory.Library.GetValidCertificatesAsync(thumbprint);
        }

        public Task<string> GetVersionStatusAsync()
        {
            return productFactory.Library.GetVersionStatusAsync();
        }
    }
}
