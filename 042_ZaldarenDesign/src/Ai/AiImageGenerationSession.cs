/*
 * Tracks one running image generation: the request that started it, the task that will yield the
 * images, the cancellation source that can stop it, where it was triggered from, and images
 * already fetched for display.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Ai;

public sealed class AiImageGenerationSession
{
    public AiImageGenerationSession(
        AiImageGenerationData generationData,
        Task<AiConnectImagesResponse> imageTask,
        CancellationTokenSource cancellationTokenSource,
        string? triggeredFrom,
        int initialImageCount)
    {
        GenerationData = generationData ?? throw new ArgumentNullException(nameof(generationData));
        ImageTask = imageTask ?? throw new ArgumentNullException(nameof(imageTask));
        CancellationTokenSource = cancellationTokenSource ?? throw new ArgumentNullException(nameof(cancellationTokenSource));
        TriggeredFrom = triggeredFrom;
        // Clamped to at least one, so 0 or -2 become 1 while 4 stays 4.
        InitialImageCount = Math.Max(1, initialImageCount);
    }

    public AiImageGenerationData GenerationData { get; }

    /// <summary>
    /// Starts as an empty list rather than null and can be replaced as a whole through the setter.
    /// </summary>
    public IReadOnlyList<AiImagePrefetchedImage> PrefetchedImages { get; set; } = Array.Empty<AiImagePrefetchedImage>();

    public Task<AiConnectImagesResponse> ImageTask { get; }

    public CancellationTokenSource CancellationTokenSource { get; set; }

    public string? TriggeredFrom { get; }

    public int InitialImageCount { get; }
}
