/*
 * Serves template-library queries and commands to JSON RPC clients. The constructor builds one
 * template library for the client's product and one localizer for the client's culture, and it
 * forwards the library's download, unpublish and remove events with this helper as the sender.
 * Most methods run synchronously against the library, localizer or file factory and return an
 * already-completed task, so an exception is thrown from the call itself rather than stored in the
 * returned task. RenderAsync awaits real asynchronous work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.ThreeSixty.Remoting.Server.Json
{
    internal sealed class RpcTemplateFactoryHelper : IRpcTemplateFactoryHelper
    {
        private readonly ITemplateFileFactory templateFileFactory;
        private readonly IAsyncSlideMetaRenderer slideMetaRenderer;
        private readonly ILocalizer localizer;
        private readonly ITemplateLibrary templateLibrary;

        public RpcTemplateFactoryHelper(
            IClientInfo perClientInfo,
            Func<Zaldaren.Model.Product, ICompatibleTemplateLibrary> libraryFactory,
            ITemplateFileFactory templateFileFactory,
            IAsyncSlideMetaRenderer slideMetaRenderer,
            ITemplateManifestDataProvider manifestDataProvider,
            Func<CultureInfo, IPackageManifestDataProvider, ILocalizer> consolidatedLocalizerFactory)
        {
            this.templateFileFactory = templateFileFactory;
            this.slideMetaRenderer = slideMetaRenderer;

            // The library and localizer are built once from the client info given here, so a
            // different product or culture needs a new helper.
            templateLibrary = libraryFactory.Invoke(perClientInfo.Product);
            localizer = consolidatedLocalizerFactory.Invoke(perClientInfo.CultureInfo, manifestDataProvider);

            // Download events are re-raised with RPC argument types built from the library's event
            // values; Unpublished and Removed pass their arguments through unchanged.
            templateLibrary.TypedDownloadCreated += (_, args) => TypedDownloadCreated?.Invoke(this, new DownloadCreatedArgs(args.Value));
            templateLibrary.TypedDownloadProgressed += (_, args) => TypedDownloadProgressed?.Invoke(this, new DownloadProgressArgs(args.Item1, args.Item2));
            templateLibrary.TypedDownloadCompleted += (_, args) => TypedDownloadCompleted?.Invoke(this, new DownloadCompletedArgs(args.Item1, args.Item2));

            templateLibrary.Unpublished += (_, args) => Unpublished?.Invoke(this, args);
            templateLibrary.Removed += (_, args) => Removed?.Invoke(this, args);
        }

        /// <summary>
        /// Valid only when the library lists at least one template meta and the localizer reports
        /// itself valid, so an empty library makes the helper invalid even when the localizer is
        /// valid.
        /// </summary>
        public Task<bool> GetIsValidAsync() => Task.FromResult(templateLibrary.Metas.Any() && localizer.IsValid);

        public event EventHandler<DownloadCreatedArgs> TypedDownloadCreated;

        public event EventHandler<DownloadProgressArgs> TypedDownloadProgressed;

        public event EventHandler<DownloadCompletedArgs> TypedDownloadCompleted;

        public event EventHandler<EventArgs<string>> Removed;

        public event EventHandler<EventArgs<string>> Unpublished;

        /// <summary>
        /// Each list is a fresh snapshot of the library at call time, converted to RPC types.
        /// </summary>
        public Task<List<RpcTemplateMeta>> GetMetasAsync() => Task.FromResult(templateLibrary.Metas.Select(meta => new RpcTemplateMeta(meta)).ToList());

        public Task<List<RpcFilter>> GetFiltersAsync() => Task.FromResult(templateLibrary.Filters.Select(filter => new RpcFilter(filter)).ToList());

        public Task<List<RpcFilter>> GetSlideFiltersAsync() => Task.FromResult(templateLibrary.SlideFilters.Select(filter => new RpcFilter(filter)).ToList());

        public Task<bool> HasLocalizationAsync(string name) => Task.FromResult(localizer.HasLocalization(name));

        public Task<string> GetLocalizationAsync(string name) => Task.FromResult(localizer.GetLocalization(name));

        public Task<bool> IsPublishedAsync(string packageId) => Task.FromResult(templateLibrary.IsPublished(packageId));

        public Task<bool> IsDownloadedAsync(string packageId) => Task.FromResult(templateLibrary.IsDownloaded(packageId));

        public Task<bool> IsDownloadingAsync(string packageId) => Task.FromResult(templateLibrary.IsDownloading(packageId));

        /// <summary>
        /// Downloaded is checked first, so a package reported as both downloaded and downloading
        /// yields Downloaded; a package that is neither yields None.
        /// </summary>
        public Task<DownloadState> GetDownloadStateAsync(string packageMetaId) => Task.FromResult(
            templateLibrary.IsDownloaded(packageMetaId)
                ? DownloadState.Downloaded
                : templateLibrary.IsDownloading(packageMetaId)
                    ? DownloadState.Downloading
                    : DownloadState.None);

        public Task<Download> GetDownloadAsync(string packageId) => Task.FromResult(templateLibrary.GetDownload(packageId));

        public Task CreateDownloadAsync(string packageId)
        {
            templateLibrary.CreateDownload(packageId);
            return Task.CompletedTask;
        }

        public Task CancelDownloadAsync(string packageId)
        {
            templateLibrary.CancelDownload(packageId);
            return Task.CompletedTask;
        }

        public Task<bool> CanRemoveAsync(string packageId) => Task.FromResult(templateLibrary.CanRemove(packageId));

        public Task RemoveAsync(string packageId)
        {
            templateLibrary.Remove(packageId);
            return Task.CompletedTask;
        }

        public Task NotifyInUseAsync(string packageId)
        {
            templateLibrary.NotifyInUse(packageId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns only the path of the created template file.
        /// </summary>
        public Task<string> CreateAsync(string templateId, TemplateAspectRatio aspectRatio) => Task.FromResult(templateFileFactory.Create(templateId, aspectRatio).Path);

        public async Task<byte[]> RenderAsync(string templateId, string slideId)
        {
            // A null stream from the renderer yields a null byte array; otherwise the stream is
            // read fully and then disposed when the block exits.
            using (var stream = await slideMetaRenderer.RenderAsync(templateId, slideId, CancellationToken.None).ConfigureAwait(false))
                return stream != null ? await stream.ToArrayAsync().ConfigureAwait(false) : null;
        }

        public Task<bool> IsValidAsync(string packageId) => Task.FromResult(templateLibrary.IsValid(packageId));

        /// <summary>
        /// Looks up each name in order. A repeated name overwrites its entry with the same lookup,
        /// an empty array gives an empty dictionary, and a null array throws when enumerated.
        /// </summary>
        public Task<Dictionary<string, string>> GetLocalizationsAsync(string[] names)
        {
            var dictionary = new Dictionary<string, string>();

            foreach (var name in names)
                dictionary[name] = localizer.GetLocalization(name);

            return Task.FromResult(dictionary);
        }
    }
}
