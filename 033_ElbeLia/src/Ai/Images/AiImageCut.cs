/*
 * Records for AI image generation results: each layer holds an image, its bounds, the prompt sent
 * and optional cut data, and a result pairs the best layer with every try.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ElbeLia.Ai.Images;

sealed record AiImageLiveLayer(
    BitmapSource Image,
    Rect Bounds,
    string SentPrompt)
{
    public BitmapSource? Cut { get; init; }
    public BitmapSource? KeptUnderCut { get; init; }
    /// <summary>
    /// Defaults to an empty list when no initializer sets it.
    /// </summary>
    public IReadOnlyList<string> Mistakes { get; init; } = [];
}

sealed record AiImageLiveResult(
    AiImageLiveLayer Best,
    IReadOnlyList<AiImageLiveLayer> Tries);
