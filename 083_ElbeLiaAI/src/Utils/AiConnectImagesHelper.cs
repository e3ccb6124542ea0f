using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ElbeLia.Ai.Images.ViewModel;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Zaldaren.Design.Ai;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Utils;

/// <summary>
/// What the AI image tools share about AI Connect images: the models, the sizes and their API
/// strings, images as data URIs for upload, downloads of generated images, and the error kinds a
/// failure is shown as.
/// </summary>
public class AiConnectImagesHelper
{
    private const int LegalReasonsStatusCode = 451;

    private static readonly HttpClient DownloadClient = new HttpClient();

    private readonly IAiConnect aiConnect;

    public AiConnectImagesHelper(IAiConnect aiConnect)
    {
        this.aiConnect = aiConnect;
    }

    /// <summary>
    /// The image models AI Connect offers: the first is the high-quality one, the second (or the
    /// first when there is one) the fast one.
    /// </summary>
    public async Task<(string HighQualityModel, string FastModel)> GetModelsAsync(CancellationToken cancellationToken = default)
    {
        var models = (await aiConnect.GetImageModelsAsync(cancellationToken).ConfigureAwait(false))?.Models
            ?? Array.Empty<AiConnectImageModel>();
        var highQuality = models.FirstOrDefault()?.ModelId;
        var fast = models.Skip(1).FirstOrDefault()?.ModelId ?? highQuality;
        return (highQuality, fast);
    }

    /// <summary>
    /// The pixel size generated for a format.
    /// </summary>
    public Size GetSize(AiImageSize imageSize) => imageSize switch
    {
        AiImageSize.Landscape => new Size(1536, 1024),
        AiImageSize.Portrait => new Size(1024, 1536),
        _ => new Size(1024, 1024)
    };

    /// <summary>
    /// The size as AI Connect reads it: width x height.
    /// </summary>
    public string GetSizeApiString(Size size) => FormattableString.Invariant($"{size.Width}x{size.Height}");

    /// <summary>
    /// The resolution asked of an edit, from the longest edge of the base image.
    /// </summary>
    public string GetImageResolutionParameter(Size size)
    {
        var longestEdge = Math.Max(size.Width, size.Height);
        return longestEdge <= 1024 ? "1K" : longestEdge <= 2048 ? "2K" : "4K";
    }

    /// <summary>
    /// The image bytes as a data URI, its type read from the bytes' signature.
    /// </summary>
    public string GetImageDataUri(byte[] imageBytes) => GetImageDataUri(imageBytes, GetFormat(imageBytes));

    /// <summary>
    /// The image bytes as a data URI of the given format.
    /// </summary>
    public string GetImageDataUri(byte[] imageBytes, ImageFormat format)
    {
        var mimeType = format.Equals(ImageFormat.Jpeg) ? "image/jpeg"
            : format.Equals(ImageFormat.Gif) ? "image/gif"
            : format.Equals(ImageFormat.Bmp) ? "image/bmp"
            : "image/png";
        return $"data:{mimeType};base64,{Convert.ToBase64String(imageBytes)}";
    }

    /// <summary>
    /// The image to edit as a PNG data URI, with its size.
    /// </summary>
    public (string baseDataUri, Size originalSize) GetImageEditDataUri(Image image) =>
        (GetImageDataUri(CreateAssetBytes(image), ImageFormat.Png), image.Size);

    /// <summary>
    /// The encoded image to edit as a data URI, with its size.
    /// </summary>
    public (string baseDataUri, Size originalSize) GetImageEditDataUri(byte[] imageBytes)
    {
        using var image = imageBytes.ToImage();
        return (GetImageDataUri(imageBytes), image.Size);
    }

    /// <summary>
    /// The image as PNG bytes, keeping its transparency, to store as an asset.
    /// </summary>
    public static byte[] CreateAssetBytes(Image image) => image.ToByteArray(ImageFormat.Png);

    /// <summary>
    /// Downloads a generated image: a frozen image source to show and its bytes to store. An empty
    /// address gives neither.
    /// </summary>
    public async Task<(ImageSource ImageSource, byte[] ImageBytes)> DownloadImageAsync(string url, CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrEmpty(url))
        {
            return (null, null);
        }

        using var response = await DownloadClient.GetAsync(url, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        if (bytes is not { Length: > 0 })
        {
            return (null, bytes);
        }

        var bitmap = new BitmapImage();
        using (var stream = new MemoryStream(bytes))
        {
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
        }
        bitmap.Freeze();
        return (bitmap, bytes);
    }

    /// <summary>
    /// The error kinds a failed generation or edit is shown as, logged with the step that failed.
    /// </summary>
    public List<AiImageErrorType> GetErrorsForException(Exception exception, string operation)
    {
        Loggers.AiImages.LogError(exception, "AI image {Operation} failed", operation);
        return GetErrorTypes(exception);
    }

    /// <summary>
    /// The error kinds of a failure: a timeout, the rate limit, a refusal for legal reasons, or
    /// the moderation codes of the service's error reply; otherwise generic.
    /// </summary>
    public static List<AiImageErrorType> GetErrorTypes(Exception exception)
    {
        var errors = new List<AiImageErrorType>();
        var clientException = exception as HttpClientException ?? exception?.InnerException as HttpClientException;
        if (exception is TimeoutException or TaskCanceledException || exception?.InnerException is TimeoutException)
        {
            errors.Add(AiImageErrorType.Timeout);
        }
        else if (clientException is not null)
        {
            if (clientException.IsRateLimited)
            {
                errors.Add(AiImageErrorType.RateLimited);
            }
            else if (clientException.StatusCode == LegalReasonsStatusCode)
            {
                errors.Add(AiImageErrorType.LegalReasons);
            }
            else if (ReadError(clientException.Data[HttpClientException.ResponseBodyKey] as string) is { } details)
            {
                if (details.Code == AiImageGenerationCodes.ContentModerationFailure)
                {
                    if (details.NaughtyWords.ImagePrompt)
                    {
                        errors.Add(AiImageErrorType.NaughtyPrompt);
                    }
                    if (details.NaughtyWords.ImageStyle)
                    {
                        errors.Add(AiImageErrorType.NaughtyStyle);
                    }
                }
                else if (details.Code == AiImageGenerationCodes.ImageModerationFailure)
                {
                    errors.Add(AiImageErrorType.ImageModeration);
                }
            }
        }

        if (errors.Count == 0)
        {
            errors.Add(AiImageErrorType.Generic);
        }
        return errors;
    }

    private static ElbeLia.Ai.Images.ViewModel.OutputDetails ReadError(string responseBody)
    {
        if (string.IsNullOrEmpty(responseBody))
        {
            return null;
        }
        try
        {
            return JsonConvert.DeserializeObject<AiImageGenerationError>(responseBody)?.OutputDetails;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static ImageFormat GetFormat(byte[] imageBytes) => imageBytes switch
    {
        [0xFF, 0xD8, ..] => ImageFormat.Jpeg,
        [(byte)'G', (byte)'I', (byte)'F', ..] => ImageFormat.Gif,
        [(byte)'B', (byte)'M', ..] => ImageFormat.Bmp,
        _ => ImageFormat.Png
    };
}
