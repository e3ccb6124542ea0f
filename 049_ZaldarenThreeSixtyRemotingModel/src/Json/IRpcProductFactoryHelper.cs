/*
 * Provides Task-based product-factory queries: synchronization, validity, product metadata,
 * localizations, publish and download state by package id, installer paths, certificates for a
 * thumbprint, and version status. Updated is raised with plain EventArgs, alongside the three
 * typed download events. GetValidCertificatesAsync and GetVersionStatusAsync return strings, as
 * their IProductLibrary counterparts do through completion sources.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IRpcProductFactoryHelper
{
    event EventHandler<DownloadCreatedArgs> TypedDownloadCreated;

    event EventHandler<DownloadProgressArgs> TypedDownloadProgressed;

    event EventHandler<DownloadCompletedArgs> TypedDownloadCompleted;

    event EventHandler<EventArgs> Updated;

    Task SynchronizationAsync();

    Task<bool> GetIsValidAsync();

    Task<List<RpcProductMeta>> GetMetasAsync();

    Task<bool> HasLocalizationAsync(string name);

    Task<string> GetLocalizationAsync(string name);

    Task<bool> IsPublishedAsync(string packageId);

    Task<bool> IsDownloadedAsync(string packageId);

    Task<bool> IsDownloadingAsync(string packageId);

    Task<Download> GetDownloadAsync(string packageId);

    Task CreateDownloadAsync(string packageId);

    Task CancelDownloadAsync(string packageId);

    Task<string> GetInstallerPathAsync(string packageId);

    Task<string> GetValidCertificatesAsync(string thumbprint);

    Task<string> GetVersionStatusAsync();
}
