/*
 * Provides Task-based character-factory queries: package validity, publishing, downloads and
 * removal by package id, character metadata and filters, localizations, and creation of
 * illustrated or photographic character configurations. Its three typed download events and its
 * validity, localization, publish and download members match those of IRpcProductFactoryHelper.
 * Removed and Unpublished carry a string payload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IRpcCharacterFactoryHelper
{
    event EventHandler<DownloadCreatedArgs> TypedDownloadCreated;

    event EventHandler<DownloadProgressArgs> TypedDownloadProgressed;

    event EventHandler<DownloadCompletedArgs> TypedDownloadCompleted;

    event EventHandler<EventArgs<string>> Removed;

    event EventHandler<EventArgs<string>> Unpublished;

    /// <summary>
    /// GetIsValidAsync takes no argument, while IsValidAsync checks a single package id.
    /// </summary>
    Task<bool> GetIsValidAsync();
        
    Task<bool> HasLocalizationAsync(string name);

    Task<string> GetLocalizationAsync(string name);

    Task<bool> IsPublishedAsync(string packageId);

    Task<bool> IsDownloadedAsync(string packageId);

    Task<bool> IsDownloadingAsync(string packageId);

    Task<Download> GetDownloadAsync(string packageId);

    Task CreateDownloadAsync(string packageId);

    Task CancelDownloadAsync(string packageId);

    Task<List<RpcCharacterMeta>> GetMetasAsync();

    Task<List<RpcFilter>> GetFiltersAsync();

    Task<List<RpcFilter>> GetPoseFiltersAsync();

    Task<bool> CanRemoveAsync(string packageId);

    Task RemoveAsync(string packageId);

    Task NotifyInUseAsync(string packageId);

    Task<bool> IsValidAsync(string packageId);

    Task<string> MapAsync(string characterId);

    /// <summary>
    /// Illustrated configurations are built from expression, pose and perspective enums, whereas
    /// the photographic form takes a pose id string instead.
    /// </summary>
    Task<RpcIllustratedCharacterConfiguration> CreateIllustratedAsync(string characterId,
        IllustratedCharacterExpression expression, IllustratedCharacterPose pose,
        IllustratedCharacterPerspective perspective);

    Task<RpcPhotographicCharacterConfiguration> CreatePhotographicAsync(string characterId, string poseId);

    /// <summary>
    /// Resolves many strings in one call and returns them as a dictionary, whereas
    /// GetLocalizationAsync resolves a single name.
    /// </summary>
    Task<Dictionary<string, string>> GetLocalizationsAsync(string[] localizedStrings);

    Task<DownloadState> GetDownloadStateAsync(string packageMetaId);
}
