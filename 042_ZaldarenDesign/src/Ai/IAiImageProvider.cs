/*
 * Gets or generates AI images from generation data or a saved session, and inserts one image from
 * its bytes and download URL.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Ai;

public interface IAiImageProvider
{
    Task<IEnumerable<ImageResult>> GetImagesAsync(bool multiSelect);

    Task<IEnumerable<ImageResult>> GenerateImagesAsync(AiImageGenerationData data, string triggeredFrom = null, bool generateOnLaunch = false);

    /// <summary>
    /// allowMultiSelect defaults to false, whereas GetImagesAsync requires callers to pass
    /// multiSelect explicitly.
    /// </summary>
    Task<IEnumerable<ImageResult>> GenerateImagesFromSessionAsync(AiImageGenerationSession session, bool allowMultiSelect = false);

    Task<string> InsertImageAsync(byte[] imageBytes, string imageDownloadUrl, AiImageGenerationData data, CancellationToken cancellationToken = default);
}
