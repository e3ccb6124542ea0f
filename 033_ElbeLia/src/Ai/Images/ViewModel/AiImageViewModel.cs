#nullable enable

using System;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Drawing;
using Zaldaren.Wpf;
using ElbeLia.AI.Utils;
using ICommand = System.Windows.Input.ICommand;

namespace ElbeLia.Ai.Images.ViewModel;

/// <summary>
/// One generated image of an AI image screen: its download address, the image once loaded, and
/// whether it is picked, previewed or added to the media library.
/// </summary>
internal sealed class AiImageViewModel : NotifyPropertyChangedSource
{
    private static readonly HttpClient DownloadClient = new HttpClient();

    private byte[]? imageBytes;

    private bool isSelected;

    private bool isPreviewing;

    private bool addedToMediaLibrary;

    /// <param name="index">Place of the image in its generation.</param>
    /// <param name="width">Width asked of the service (0 when not known).</param>
    /// <param name="height">Height asked of the service (0 when not known).</param>
    /// <param name="url">Address the generated image is downloaded from.</param>
    /// <param name="generationData">What the image was generated from.</param>
    /// <param name="downloadedImage">The encoded image when it was already downloaded; null to download it.</param>
    public AiImageViewModel(int index, int width, int height, string url, AiImageGenerationData generationData, byte[]? downloadedImage)
    {
        Index = index;
        Width = width;
        Height = height;
        Url = url;
        GenerationData = generationData;
        imageBytes = downloadedImage is { Length: > 0 } ? downloadedImage : null;
        SelectCommand = new Command(() => IsSelected = !IsSelected);
        PreviewCommand = new Command(() => IsPreviewing = !DisablePreview && !IsPreviewing);
        AddToMediaLibraryCommand = new Command(AddToMediaLibrary);
    }

    public event EventHandler? IsSelectedChanged;

    public event EventHandler? IsPreviewingChanged;

    public event EventHandler? ImageChanged;

    public event EventHandler? ImageAddedToMediaLibrary;

    public int Index { get; }

    public int Width { get; }

    public int Height { get; }

    public string Url { get; }

    public AiImageGenerationData GenerationData { get; }

    /// <summary>
    /// Screens that show the image without a larger preview (the 3D object screen) turn this on.
    /// </summary>
    public bool DisablePreview { get; set; }

    public bool HasImage => imageBytes is not null;

    /// <summary>
    /// The encoded image as downloaded.
    /// </summary>
    public byte[]? ImageBytes => imageBytes;

    /// <summary>
    /// The image for the view, decoded on each read; null until the image is loaded.
    /// </summary>
    public System.Windows.Media.ImageSource? ImageSource => imageBytes is null ? null : new MemoryStream(imageBytes).ToBitmapImage();

    public bool IsSelected
    {
        get => isSelected;
        set
        {
            if (SetField(ref isSelected, value))
            {
                IsSelectedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public bool IsPreviewing
    {
        get => isPreviewing;
        set
        {
            if (SetField(ref isPreviewing, value))
            {
                IsPreviewingChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public bool AddedToMediaLibrary
    {
        get => addedToMediaLibrary;
        private set => SetField(ref addedToMediaLibrary, value);
    }

    public ICommand SelectCommand { get; }

    public ICommand PreviewCommand { get; }

    public ICommand AddToMediaLibraryCommand { get; }

    /// <summary>
    /// Downloads the image once. A failed download leaves the model without an image, which its
    /// screen then leaves out.
    /// </summary>
    public async Task LoadImageAsync()
    {
        if (HasImage || string.IsNullOrEmpty(Url))
        {
            return;
        }

        try
        {
            using var response = await DownloadClient.GetAsync(Url).ConfigureAwait(true);
            if (!response.IsSuccessStatusCode)
            {
                return;
            }

            var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(true);
            if (bytes is not { Length: > 0 })
            {
                return;
            }

            imageBytes = bytes;
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
        {
            return;
        }

        NotifyPropertiesChanged(nameof(HasImage), nameof(ImageSource));
        ImageChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A new copy of the image, which the caller owns; null until the image is loaded.
    /// </summary>
    public Image? GetImage() => imageBytes?.ToImage();

    /// <summary>
    /// Keeps the image in the project's media library (an asset that stays when no slide uses it).
    /// </summary>
    private void AddToMediaLibrary()
    {
        if (imageBytes is null || AddedToMediaLibrary || ProjectProvider.Current is not { } project)
        {
            return;
        }

        project.Assets.CreateAsset(LabelHelper.MakeDisplayName(GenerationData.Description), imageBytes, asset =>
        {
            asset.GenerationData = GenerationData;
            asset.DateImported = DateTime.Now;
        });
        AddedToMediaLibrary = true;
        ImageAddedToMediaLibrary?.Invoke(this, EventArgs.Empty);
    }
}
