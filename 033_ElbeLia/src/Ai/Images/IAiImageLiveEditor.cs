namespace ElbeLia.Ai.Images;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

/// <summary>Edits areas of a picture through the image model and renders the pictures the editor shows.</summary>
internal interface IAiImageLiveEditor
{
    /// <summary>Works out which part of the picture an edit covers and at what size the model sees it.</summary>
    Task<AiImageAreaPlan> PlanAsync(AiImageAreaEdit edit, CancellationToken cancellationToken);

    /// <summary>Runs a planned edit, reporting each layer as it arrives.</summary>
    Task<AiImageLiveResult> MakeAsync(AiImageAreaPlan plan, IProgress<AiImageLiveLayer> progress, CancellationToken cancellationToken);

    BitmapSource Render(Drawing picture, BitmapSource image);

    BitmapSource RenderArea(Drawing picture, BitmapSource image, Geometry area);

    BitmapSource RenderThumbnail(Drawing picture, BitmapSource image);
}
