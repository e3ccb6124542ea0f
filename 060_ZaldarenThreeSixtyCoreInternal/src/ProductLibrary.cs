/*
 * Holds the product package metas and keeps only entries with a known family and channel that
 * target Windows x86; outside the Rolling channel it also keeps only the newest version per
 * family, architecture and channel. Installer paths and deletion find a meta by product id through
 * the base library. Version-status and valid-certificate JSON come through exclusive async
 * operations built in the constructor. On failure the version-status fetch falls back to the JSON
 * of an empty result, while the certificate fetch logs and rethrows. The Updated event is raised
 * each time the manifest synchronizer reports a completed synchronization.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.ContentLibrary.Core;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ProductLibrary : 
        PackageLibrary<IProductMeta>, 
        IProductLibrary
    {
        /// <summary>
        /// Built once in the constructor, so every GetVersionStatusAsync call goes through this
        /// same operation object.
        /// </summary>
        private readonly ExclusiveAsyncOperation<string> versionStatusResultOperation;
        private readonly ExclusiveAsyncOperation<string, string> validCertificatesResultOperation;

        private readonly IProductManifestSynchronizer productManifestSynchronizer;
        private readonly ILogger logger;

        public event EventHandler<EventArgs> Updated;

        public Task SynchronizationTask => productManifestSynchronizer.SynchronizationTask;

        public ProductLibrary(
            IPackageManifestDataProvider<IProductMeta> packageManifestDataProvider,
            IPackageDownloader<IProductMeta> packageDownloader,
            IPackageAssetFactory<IProductMeta> packageAssetFactory,
            IProductManifestSynchronizer productManifestSynchronizer, 
            IJsonClient<string> versionStatusClient, 
            IValidCertificatesClient validCertificatesClient,
            ILogger logger) 
            : base(packageManifestDataProvider, packageDownloader, packageAssetFactory)
        {
            this.productManifestSynchronizer = productManifestSynchronizer;
            this.logger = logger;

            var serializer = new RubyCaseJsonConvertSerializer();
            
            // Subscribed here and never unsubscribed in this class, so Updated fires for every
            // completed synchronization while this library lives.
            productManifestSynchronizer.SynchronizationCompleted += (sender, args) => NotifyUpdated();

            versionStatusResultOperation = new ExclusiveAsyncOperation<string>(async () =>
            {
                try
                {
                    var versionStatusResult = await versionStatusClient.GetAsync().ConfigureAwait(false);
                    return versionStatusResult.RawJson;
                }
                catch (Exception e)
                {
                    this.logger.Error(e, "Network request to retrieve version obsolete date failed");
                    // Callers never see the failure: they get the serialized default
                    // VersionStatusResult, so they must cope with its default field values.
                    return serializer.Serialize(new VersionStatusResult());
                }
            });

            validCertificatesResultOperation = new ExclusiveAsyncOperation<string, string>(async thumbprint =>
            {
                try
                {
                    return await validCertificatesClient.GetValidCertificatesJsonAsync(thumbprint).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    this.logger.Error(e, "Network request to retrieve valid certificates failed");
                    // Unlike the version-status path, failures here reach the caller of
                    // GetValidCertificatesAsync after being logged.
                    throw;
                }
            });
        }

        public string GetInstallerPath(string productId)
        {
            var persistencePath = PackageAssetFactory.GetFullPath(FindMatch(productId));
            // A null path from the asset factory yields null; otherwise the path segments are
            // joined into one file-system path with Path.Combine.
            if (persistencePath is null) return null;

            return Path.Combine(persistencePath.ToArray());
        }

        public void DeleteInstaller(string productId)
        {
            var meta = FindMatch(productId);
            if (meta != null)
            {
                logger.Information("Deleting? {path}", PackageAssetFactory.GetFullPath(meta));
                DeletePackage(meta);
            }
        }

        public async Task<string> GetVersionStatusAsync()
        {
            return await versionStatusResultOperation.StartAsync().ConfigureAwait(false);
        }

        public async Task<string> GetValidCertificatesAsync(string thumbprint)
        {
            return await validCertificatesResultOperation.StartAsync(thumbprint).ConfigureAwait(false);
        }

        /// <summary>
        /// Every package id is accepted; filtering here is done on metas in FilterInvalidMetas.
        /// </summary>
        protected override bool IsPackageValid(string packageId)
        {
            return true;
        }

        protected override IEnumerable<IProductMeta> FilterInvalidMetas(IEnumerable<IProductMeta> metas)
        {
            // Drops metas whose family or channel parsed to Unknown, and any that do not target
            // Windows x86, before older versions are pruned per channel.
            var productMetas = metas
                .Where(meta => meta.ProductFamily != ProductFamily.Unknown &&
                               meta.ProductChannel != ProductChannel.Unknown &&
                               meta.Platform.Type == PlatformType.X86 &&
                               meta.Platform.Os == PlatformOs.Windows);

            return FilterStalePublicChannelMetas(productMetas);
        }

        protected override void OnMetasUpdated(IEnumerable<IProductMeta> originalMetas)
        {
            // NOP
        }

        private void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        private void OnUpdated(EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }

        private static IEnumerable<IProductMeta> FilterStalePublicChannelMetas(IEnumerable<IProductMeta> metas)
        {
            // Groups by family and architecture, with metas that lack IArchitectureAwareProduct
            // counted as X86, then removes from each group every meta that GetStaleProductMetas
            // marks stale for any valid channel. The result is the surviving metas, despite the
            // variable name. The reference-equality comparer removes only those exact instances.
            // Example: a non-Rolling channel holding versions 1.0, 1.1 and 2.0 in one group keeps
            // only 2.0.
            var staleProductMetas = metas
                .GroupBy(meta => new
                {
                    ProductFamily = meta.ProductFamily,
                    Architecture = (meta as IArchitectureAwareProduct)?.PlatformArchitecture ?? Architecture.X86,
                })
                .SelectMany(grouping => grouping
                    .Except(EnumHelper.GetValidValues<ProductChannel>()
                        .SelectMany(channel => GetStaleProductMetas(grouping, channel)), new KeyEqualityComparer<IProductMeta>(ReferenceEquals)));

            return staleProductMetas;
        }

        private static IEnumerable<IProductMeta> GetStaleProductMetas(IEnumerable<IProductMeta> metas, ProductChannel productChannel)
        {
            // Rolling metas are never stale, so every Rolling version survives.
            if (productChannel == ProductChannel.Rolling)
            {
                return Enumerable.Empty<IProductMeta>();
            }

            // Sorts this channel's metas newest first and marks all but the first as stale; a
            // channel with one meta or none has nothing stale. OrderByDescending is stable, so
            // among equal versions the one earliest in the input survives.
            return metas
                .Where(meta => meta.ProductChannel == productChannel)
                .OrderByDescending(meta => meta.Version)
                .Skip(1);
        }
    }
}
