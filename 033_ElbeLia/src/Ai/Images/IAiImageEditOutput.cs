namespace ElbeLia.Ai.Images;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

using Zaldaren.Design.Ai;

/// <summary>Where an edited picture goes: into the selected picture, onto the slide or into the media library.</summary>
internal interface IAiImageEditOutput
{
    /// <summary>Raised when a single replaceable picture becomes selected or stops being selected.</summary>
    event EventHandler? CanReplaceChanged;

    /// <summary>True while exactly one replaceable picture is selected.</summary>
    bool CanReplace { get; }

    /// <summary>True when the selected picture still shows this image, as written by the last replace.</summary>
    bool SelectedPictureShows(BitmapSource image);

    Task<bool> ReplaceAsync(BitmapSource image, AiImageGenerationData generationData, CancellationToken cancellationToken);

    Task<bool> InsertAsync(BitmapSource image, AiImageGenerationData generationData, CancellationToken cancellationToken);

    Task<bool> AddToMediaLibraryAsync(BitmapSource image, AiImageGenerationData generationData, CancellationToken cancellationToken);
}
