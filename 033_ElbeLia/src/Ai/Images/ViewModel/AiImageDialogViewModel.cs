#nullable enable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren;
using Zaldaren.Design.Ai;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using ElbeLia.AI.Utils;
using ICommand = System.Windows.Input.ICommand;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Ai.Images.ViewModel;

/// <summary>
/// The AI image dialog: a description, a style and a format are sent to AI Connect, the images it
/// makes are shown, and the picked ones are handed back to insert (or to replace a picture with).
/// </summary>
internal sealed class AiImageDialogViewModel : NotifyPropertyChangedSource, IDisposable
{
    /// <summary>
    /// Images asked for in one generation.
    /// </summary>
    public const int ImageCount = 4;

    private readonly IAiConnect aiConnect;

    private readonly AiConnectImagesHelper imagesHelper;

    private readonly string resourceId;

    private readonly bool isReplace;

    private readonly bool multiSelect;

    private readonly bool generateOnLaunch;

    private AiImageGenerationSession? session;

    private CancellationTokenSource? cancellationTokenSource;

    private AiImageGenerationData? generatedData;

    private string description = string.Empty;

    private string customStyle = string.Empty;

    private AiImageSize selectedSize = AiImageSize.Square;

    private bool isGenerating;

    private IReadOnlyList<AiImageErrorType> errors = Array.Empty<AiImageErrorType>();

    /// <param name="resourceId">The project the images are made for (the request's resource id).</param>
    /// <param name="isReplace">The picked image replaces a picture (one image; the button says Replace).</param>
    /// <param name="multiSelect">More than one image may be picked.</param>
    /// <param name="data">What the dialog opens with (a description, style and format), or null.</param>
    /// <param name="generateOnLaunch">Generation starts when the dialog opens.</param>
    /// <param name="session">A generation already started elsewhere, whose images the dialog shows.</param>
    public AiImageDialogViewModel(IAiConnect aiConnect, AiConnectImagesHelper imagesHelper, string resourceId, bool isReplace, bool multiSelect,
        AiImageGenerationData? data = null, bool generateOnLaunch = false, AiImageGenerationSession? session = null)
    {
        this.aiConnect = aiConnect;
        this.imagesHelper = imagesHelper;
        this.resourceId = resourceId;
        this.isReplace = isReplace;
        this.multiSelect = multiSelect && !isReplace;
        this.generateOnLaunch = generateOnLaunch;
        this.session = session;
        if (data is not null)
        {
            description = data.Description ?? string.Empty;
            customStyle = data.CustomStyle ?? string.Empty;
            // An unknown format keeps the square one.
            selectedSize = Sizes.Where(size => size.GetIdAttribute() == data.FormatId).DefaultIfEmpty(AiImageSize.Square).First();
        }

        GenerateCommand = new AsyncCommand(GenerateAsync);
        InsertCommand = new Command(Insert);
        CancelCommand = new Command(Cancel);
    }

    /// <summary>
    /// True to insert the picked images, false when the dialog is left without them.
    /// </summary>
    public event EventHandler<bool>? CloseRequested;

    public ObservableCollection<AiImageViewModel> Images { get; } = new ObservableCollection<AiImageViewModel>();

    public IReadOnlyList<AiImageSize> Sizes { get; } = Enum.GetValues(typeof(AiImageSize)).Cast<AiImageSize>().ToList();

    public string Title => Resources.AiImageDialogTitle;

    public string Description
    {
        get => description;
        set
        {
            if (SetField(ref description, value ?? string.Empty))
            {
                NotifyPropertyChanged(nameof(GenerateEnabled));
            }
        }
    }

    public string CustomStyle
    {
        get => customStyle;
        set => SetField(ref customStyle, value ?? string.Empty);
    }

    public AiImageSize SelectedSize
    {
        get => selectedSize;
        set => SetField(ref selectedSize, value);
    }

    public bool IsGenerating
    {
        get => isGenerating;
        private set
        {
            if (SetField(ref isGenerating, value))
            {
                NotifyPropertiesChanged(nameof(GenerateEnabled), nameof(GenerateButtonText), nameof(InsertEnabled));
            }
        }
    }

    /// <summary>
    /// Why the last generation failed; empty after a generation that worked.
    /// </summary>
    public IReadOnlyList<AiImageErrorType> Errors
    {
        get => errors;
        private set
        {
            errors = value;
            NotifyPropertiesChanged(nameof(Errors), nameof(HasErrors));
        }
    }

    public bool HasErrors => Errors.Count > 0;

    public bool GenerateEnabled => !IsGenerating && !string.IsNullOrWhiteSpace(Description);

    public string GenerateButtonText => IsGenerating
        ? Resources.AiImageGenerateButtonGenerating
        : Images.Count > 0 ? Resources.AiImageGenerateButtonGenerateAgain : Resources.AiImageGenerateButtonGenerate;

    public IReadOnlyList<AiImageViewModel> SelectedImages => Images.Where(image => image.IsSelected && image.HasImage).ToList();

    public bool InsertEnabled => !IsGenerating && SelectedImages.Count > 0;

    public string InsertButtonText => isReplace
        ? Resources.AiImageDialogInsertButtonReplace
        : SelectedImages.Count > 1
            ? string.Format(Resources.AiImageDialogInsertButtonInsertMultipleFormatString, SelectedImages.Count)
            : Resources.AiImageDialogInsertButtonInsert;

    public ICommand GenerateCommand { get; }

    public ICommand InsertCommand { get; }

    public ICommand CancelCommand { get; }

    /// <summary>
    /// Run when the dialog has opened: shows the images of a given session, or generates from the
    /// data it opened with when asked to.
    /// </summary>
    public async Task StartAsync()
    {
        if (session is not null || (generateOnLaunch && !string.IsNullOrWhiteSpace(Description)))
        {
            await GenerateAsync().ConfigureAwait(true);
        }
    }

    /// <summary>
    /// Asks AI Connect for the images of the description in the chosen style and format (or takes
    /// those of the session the dialog opened with) and shows the ones that download.
    /// </summary>
    public async Task GenerateAsync()
    {
        if (IsGenerating)
        {
            return;
        }

        IsGenerating = true;
        Errors = Array.Empty<AiImageErrorType>();
        cancellationTokenSource?.Dispose();
        cancellationTokenSource = session?.CancellationTokenSource ?? new CancellationTokenSource();
        try
        {
            AiImageGenerationData data;
            AiConnectImagesResponse response;
            IReadOnlyDictionary<string, byte[]> downloaded = new Dictionary<string, byte[]>();
            var size = imagesHelper.GetSize(SelectedSize);
            if (session is not null)
            {
                (data, response, downloaded) = await TakeSessionImagesAsync().ConfigureAwait(true);
            }
            else
            {
                // An empty custom style asks for the default style.
                var style = string.IsNullOrWhiteSpace(CustomStyle) ? AiImageStyle.DefaultStyle : AiImageStyle.CustomImageStyle;
                data = new AiImageGenerationData(Description.Trim(), style.GetIdAttribute(), CustomStyle, SelectedSize.GetIdAttribute(), string.Empty);
                response = await aiConnect.GetImagesAsync(data.Description, imagesHelper.GetSizeApiString(size), CustomStyle, ImageCount, resourceId,
                    cancellationTokenSource.Token).ConfigureAwait(true);
            }

            var images = new List<AiImageViewModel>();
            var outputs = response?.Outputs ?? Array.Empty<string>();
            for (var i = 0; i < outputs.Length; i++)
            {
                var image = new AiImageViewModel(i, size.Width, size.Height, outputs[i], data, downloaded.TryGetValue(outputs[i] ?? string.Empty, out var bytes) ? bytes : null);
                await image.LoadImageAsync().ConfigureAwait(true);
                if (image.HasImage)
                {
                    images.Add(image);
                }
            }

            // The images of an earlier generation stay when this one gave none.
            if (images.Count == 0)
            {
                Errors = new[] { AiImageErrorType.Generic };
                return;
            }

            ClearImages();
            generatedData = data;
            foreach (var image in images)
            {
                image.IsSelectedChanged += OnImageSelectedChanged;
                Images.Add(image);
            }
        }
        catch (OperationCanceledException) when (cancellationTokenSource?.IsCancellationRequested ?? false)
        {
        }
        catch (Exception exception)
        {
            Errors = AiConnectImagesHelper.GetErrorTypes(exception);
        }
        finally
        {
            IsGenerating = false;
            NotifyPropertiesChanged(nameof(GenerateButtonText), nameof(InsertEnabled), nameof(InsertButtonText));
        }
    }

    /// <summary>
    /// What the session the dialog opened with asked for, its answer and the images it already
    /// downloaded (by address); the session is used once.
    /// </summary>
    private async Task<(AiImageGenerationData Data, AiConnectImagesResponse Response, IReadOnlyDictionary<string, byte[]> Downloaded)> TakeSessionImagesAsync()
    {
        var taken = session!;
        session = null;
        var downloaded = taken.PrefetchedImages.Where(image => image.DownloadUrl is not null && image.ImageBytes is { Length: > 0 })
            .GroupBy(image => image.DownloadUrl).ToDictionary(group => group.Key, group => group.First().ImageBytes);
        return (taken.GenerationData, await taken.ImageTask.ConfigureAwait(true), downloaded);
    }

    /// <summary>
    /// The picked images, which the caller owns (each a new copy), with what they were generated
    /// from; empty when none is picked.
    /// </summary>
    public AiImageResults GetResults()
    {
        var picked = SelectedImages;
        if (picked.Count == 0 || generatedData is null)
        {
            return AiImageResults.Empty;
        }

        return new AiImageResults(picked.Select(image => new AiImageResult(image.GetImage(), image.Url, image.ImageBytes)), generatedData);
    }

    public void Dispose()
    {
        cancellationTokenSource?.Cancel();
        cancellationTokenSource?.Dispose();
        cancellationTokenSource = null;
        ClearImages();
    }

    /// <summary>
    /// With a single pick, picking an image unpicks the one picked before.
    /// </summary>
    private void OnImageSelectedChanged(object? sender, EventArgs e)
    {
        if (!multiSelect && sender is AiImageViewModel { IsSelected: true } picked)
        {
            foreach (var other in Images.Where(image => image != picked && image.IsSelected))
            {
                other.IsSelected = false;
            }
        }

        NotifyPropertiesChanged(nameof(InsertEnabled), nameof(InsertButtonText));
    }

    private void ClearImages()
    {
        foreach (var image in Images)
        {
            image.IsSelectedChanged -= OnImageSelectedChanged;
        }

        Images.Clear();
    }

    private void Insert()
    {
        if (InsertEnabled)
        {
            CloseRequested?.Invoke(this, true);
        }
    }

    private void Cancel()
    {
        cancellationTokenSource?.Cancel();
        CloseRequested?.Invoke(this, false);
    }
}
