/*
 * Describes one image version in an edit history. A version is either the original, built with
 * only an image, or a result that names the version it came from and the request that made it.
 * Name and Description come from resource formats, so result 4 made from the original is described
 * with both names. Thumbnail falls back to the full image until one is set. IsCurrent and
 * IsAddedToMediaLibrary notify bindings when they change.
 */
using System.Globalization;
using System.Windows.Media.Imaging;

namespace ElbeLia.Ai.Images.ViewModel;

/// <summary>
/// One version of the image the area is edited on: the original or an edit result.
/// </summary>
internal sealed class AiImageEditVersionViewModel : NotifyPropertyChangedSource
{
    private BitmapSource? thumbnail;
    private bool isCurrent;
    private bool isAddedToMediaLibrary;

    public BitmapSource Image { get; }

    public BitmapSource Thumbnail
    {
        // Setting null brings back the full image as the thumbnail.
        get => thumbnail ?? Image;
        set
        {
            if (thumbnail == value)
                return;
            thumbnail = value;
            NotifyPropertyChanged(nameof(Thumbnail));
        }
    }

    public int Number { get; }

    public AiImageEditVersionViewModel? Source { get; }

    public AiImageEditRequest? Request { get; }

    public string SentPrompt { get; }

    /// <summary>
    /// Judged only by Source, so a version from the second constructor with no source also counts
    /// as original.
    /// </summary>
    public bool IsOriginal => Source == null;

    public bool IsMade => Request != null;

    public string Name => IsOriginal
        ? Properties.Resources.AiImageEditOriginal
        : string.Format(CultureInfo.CurrentCulture, Properties.Resources.AiImageEditResultFormat, Number);

    public string Description => IsOriginal
        ? Name!
        : string.Format(CultureInfo.CurrentCulture, Properties.Resources.AiImageEditResultSourceFormat, Name, Source!.Name);

    public bool IsCurrent
    {
        get => isCurrent;
        set
        {
            if (isCurrent == value)
                return;
            isCurrent = value;
            NotifyPropertyChanged(nameof(IsCurrent));
        }
    }

    public bool IsAddedToMediaLibrary
    {
        get => isAddedToMediaLibrary;
        set
        {
            if (isAddedToMediaLibrary == value)
                return;
            isAddedToMediaLibrary = value;
            NotifyPropertyChanged(nameof(IsAddedToMediaLibrary));
        }
    }

    public bool IsInProject { get; set; }

    /// <summary>
    /// Versions from this constructor keep Number at 0 and Request at null, so they are never
    /// counted as made.
    /// </summary>
    public AiImageEditVersionViewModel(BitmapSource image)
    {
        Image = image;
    }

    public AiImageEditVersionViewModel(BitmapSource image, int number, AiImageEditVersionViewModel? source, AiImageEditRequest request, string? sentPrompt)
    {
        Image = image;
        Number = number;
        Source = source;
        Request = request;
        SentPrompt = sentPrompt!;
    }
}
