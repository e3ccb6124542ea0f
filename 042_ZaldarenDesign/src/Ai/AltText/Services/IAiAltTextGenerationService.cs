/*
 * Generates AI alt text from a thumbnail factory or an image, asks for bulk upload consent, and
 * tracks pending generation per asset.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Model;

namespace Zaldaren.Design.Ai.AltText.Services;

public interface IAiAltTextGenerationService
{
    Task<string> GenerateAiAltTextAsync(IThumbnailFactory thumbnailFactory, CancellationToken cancellationToken = default);

    Task<string> GenerateAiAltTextAsync(Image image, CancellationToken cancellationToken = default);

    Task<bool> UserAgreesToUploadInBulkOnLaunchAsync();

    /// <summary>
    /// These three share the asset GUID as key, to mark, clear and check pending generation for one
    /// asset.
    /// </summary>
    void MarkAssetAltTextGenerationPending(Guid assetGuid);

    void ClearAssetAltTextGenerationPending(Guid assetGuid);

    bool IsAssetAltTextGenerationPending(Guid assetGuid);
}
