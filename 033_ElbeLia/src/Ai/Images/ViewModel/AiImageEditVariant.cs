using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;

namespace ElbeLia.Ai.Images.ViewModel;

/// <param name="KeptUnderCut">The original image under the area's opaque part, to fill the cut's antialiasing</param>
internal sealed record AiImageEditVariant(
    BitmapSource Image,
    Rect Bounds,
    Geometry Footprint,
    string SentPrompt,
    IReadOnlyList<string> Mistakes,
    BitmapSource? Cut = null,
    BitmapSource? KeptUnderCut = null);
