/*
 * Declares an asynchronous contract for template packages. It covers metadata, filter and
 * localization queries, cloud publication and local download state, downloads reported through
 * typed events, removal, and template creation and rendering. Every query and action returns a
 * Task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json
{
    public interface IRpcTemplateFactoryHelper
    {
        /// <summary>
        /// These three events cover a download's life: created, progressed and completed.
        /// </summary>
        event EventHandler<DownloadCreatedArgs> TypedDownloadCreated;
        event EventHandler<DownloadProgressArgs> TypedDownloadProgressed;
        event EventHandler<DownloadCompletedArgs> TypedDownloadCompleted;

        /// <summary>
        /// Removed and Unpublished carry a string payload in the shared EventArgs wrapper.
        /// </summary>
        event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string>> Removed;
        event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<string>> Unpublished;

        Task<bool> GetIsValidAsync();
        Task<List<RpcTemplateMeta>> GetMetasAsync();
        Task<List<RpcFilter>> GetFiltersAsync();
        Task<List<RpcFilter>> GetSlideFiltersAsync();

        Task<bool> HasLocalizationAsync(string name);
        Task<string> GetLocalizationAsync(string name);
        /// <summary>
        /// This is the batch form of GetLocalizationAsync, answering several names with one
        /// dictionary.
        /// </summary>
        Task<Dictionary<string, string>> GetLocalizationsAsync(string[] names);

        // published on the cloud
        Task<bool> IsPublishedAsync(string packageId);

        // downloaded on the machine
        Task<bool> IsDownloadedAsync(string packageId);
        Task<bool> IsDownloadingAsync(string packageId);

        /// <summary>
        /// This takes a packageMetaId, while neighbouring members take a packageId.
        /// </summary>
        Task<Zaldaren.ThreeSixty.Model.DownloadState> GetDownloadStateAsync(string packageMetaId);
        Task<Zaldaren.ThreeSixty.Model.Download> GetDownloadAsync(string packageId);
        Task CreateDownloadAsync(string packageId);
        Task CancelDownloadAsync(string packageId);

        Task<bool> CanRemoveAsync(string packageId);
        Task RemoveAsync(string packageId);

        Task NotifyInUseAsync(string packageId);

        Task<string> CreateAsync(string templateId, Zaldaren.ThreeSixty.Model.TemplateAspectRatio aspectRatio);
        /// <summary>
        /// The rendered slide comes back as a raw byte array.
        /// </summary>
        Task<byte[]> RenderAsync(string templateId, string slideId);

        /// <summary>
        /// This is a per-package check, distinct from the parameterless GetIsValidAsync.
        /// </summary>
        Task<bool> IsValidAsync(string packageId);
    }
}
