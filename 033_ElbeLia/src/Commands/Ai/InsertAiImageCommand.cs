/*
 * Lets the user generate AI images through a dialog and either returns them to a caller or places
 * them on the current slide, with every entry point first passing the AI assistant subscription
 * check. The dialog's results flow through ProcessGenerationResultsAsync, which moves to the main
 * thread and calls AddPicturesAsync to build picture shapes inside one undo group. It then either
 * fills a placeholder or groups the new shapes with the current selection. The three helper
 * services are resolved lazily from the shared container and cached. Images handed back to callers
 * are cloned before the dialog results are disposed.
 */
using ElbeLia.Ai.Images;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Shapes;
using ElbeLia.Ai.Images.View;
using ElbeLia.Ai.Images.ViewModel;
using ElbeLia.Properties;
using System.Drawing;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Drawing;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Commands.Ai;

using Zaldaren.Design.AccessibilityChecker;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Ai.Images.View;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Generates or selects an image using AI and either inserts it directly or fills an existing picture placeholder.
/// </summary>
internal class InsertAiImageCommand : AsyncBaseCommand, IAiImageProvider
{
  /// <summary>
  /// Passed to the dialog as triggeredFrom when the command runs from its own menu entry.
  /// </summary>
  public const string TriggeredFromName = "menu_bar_image";

  /// <summary>
  /// Backing fields for the lazy properties below; each is resolved from the shared container on
  /// first access and then reused.
  /// </summary>
  private IAiGeneratedImageAltTextHelper? _aiGeneratedImageAltTextHelper;
  private JoinableTaskFactory? _joinableTaskFactory;
  private IGetPotentialIssues? _potentialIssuesProvider;

  private IAiGeneratedImageAltTextHelper AiGeneratedImageAltTextHelper =>
    _aiGeneratedImageAltTextHelper ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IAiGeneratedImageAltTextHelper>();

  private JoinableTaskFactory JoinableTaskFactory =>
    _joinableTaskFactory ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

  private IGetPotentialIssues PotentialIssuesProvider =>
    _potentialIssuesProvider ??=
      Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IGetPotentialIssues>();

  /// <inheritdoc />
  public override string Text => Properties.Resources.InsertAiImageCommandText;

  /// <inheritdoc />
  public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.InsertPictureCommandTransactionName;

  /// <summary>
  /// Initializes a new instance of the <see cref="InsertAiImageCommand"/> class.
  /// </summary>
  public InsertAiImageCommand()
  {
    // Selection changes are the project event this command listens to, letting OnUpdate recompute
    // its state.
    Events = ProjectEvent.ShapeSelectionChanged;
    Image = StockResources.GetSharedImage(StockImages.Picture);
  }

  /// <summary>
  /// Lets the user generate and pick images for the caller, without inserting them. Returns an
  /// empty sequence when the subscription gate fails or nothing is chosen.
  /// </summary>
  public async Task<IEnumerable<ImageResult>> GetImagesAsync(bool multiSelect)
  {
    // Check subscription (out of band plan-based feature)
    if (!ElbeLia.Engagement.EngagementWindow
          .ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
    {
      return Array.Empty<ImageResult>();
    }

    var results = await AiImageDialog.ShowDialogAsync(BaseCommand.MainForm.Handle, isReplace: false,
                                                      multiSelect: multiSelect)
                                     .ConfigureAwait(false);

    // Every ImageResult shares the dialog-level FileName and GenerationData; only the image
    // differs between results.
    return results.Any()
             ? results.Select(result => new ImageResult(results.FileName, result.Image, results.GenerationData))
             : [];
  }

  public async Task<IEnumerable<ImageResult>> GenerateImagesAsync(AiImageGenerationData? data,
    string? triggeredFrom = null, bool generateOnLaunch = false)
  {
    // Moves to the main thread before the feature check and the dialog, both of which involve UI.
    await JoinableTaskFactory.SwitchToMainThreadAsync();

    // Check subscription (out of band plan-based feature)
    if (!ElbeLia.Engagement.EngagementWindow
          .ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
    {
      return Array.Empty<ImageResult>();
    }

    // Single-selection, non-replace dialog seeded with the caller's data, with no session.
    var results = await AiImageDialog.ShowDialogAsync(BaseCommand.MainForm.Handle, false, false, data, triggeredFrom,
                                                      generateOnLaunch, null)
                                     .ConfigureAwait(false);

    // The images are inserted into the slide and then also returned to the caller as clones.
    await ProcessGenerationResultsAsync(results).ConfigureAwait(false);

    return BuildImageResultsForReturnAndDispose(results);
  }

  public async Task<IEnumerable<ImageResult>> GenerateImagesFromSessionAsync(AiImageGenerationSession session,
    bool allowMultiSelect = false)
  {
    // Check subscription (out of band plan-based feature)
    if (!ElbeLia.Engagement.EngagementWindow
          .ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
    {
      return Array.Empty<ImageResult>();
    }

    // The null check follows the feature check, so a null session returns an empty sequence
    // instead of throwing when the feature is unavailable.
    if (session is null)
    {
      throw new ArgumentNullException(nameof(session));
    }

    // generateOnLaunch is true, so generation starts at once from the session's data.
    var results = await AiImageDialog.ShowDialogAsync(BaseCommand.MainForm.Handle, isReplace: false,
                                                      multiSelect: allowMultiSelect, session.GenerationData,
                                                      session.TriggeredFrom, generateOnLaunch: true, session)
                                     .ConfigureAwait(false);

    await ProcessGenerationResultsAsync(results).ConfigureAwait(false);

    return BuildImageResultsForReturnAndDispose(results);
  }

  public async Task<string?> InsertImageAsync(byte[] imageBytes, string? imageDownloadUrl,
    AiImageGenerationData data, CancellationToken cancellationToken = default)
  {
    cancellationToken.ThrowIfCancellationRequested();

    // Decodes the bytes on the thread pool; the original bytes are also kept on the result so
    // AddPicturesAsync can create the asset from them directly.
    var imageData = await Task.Run(imageBytes.ToImage, cancellationToken).ConfigureAwait(false);

    var generationData = new AiImageResult(imageData, imageDownloadUrl, imageBytes);

    IReadOnlyList<AiImageResult> imageResults = [ generationData ];

    // Disposed when the method returns, after processing has finished with it.
    using var results = new AiImageResults(imageResults, data);

    return await ProcessGenerationResultsAsync(results, cancellationToken: cancellationToken)
             .ConfigureAwait(false);
  }

  /// <summary>
  /// Executes the AI image insertion workflow and optionally populates a selected picture placeholder.
  /// </summary>
  /// <param name="values">Optional placeholder or command-side parameters.</param>
  /// <returns>A task that completes when the command has directly executed.</returns>
  protected override async Task OnExecuteAsync(params object?[]? values)
  {
    // Check subscription (out of band plan-based feature)
    if (!ElbeLia.Engagement.EngagementWindow
          .ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
    {
      return;
    }

    // If we have a placeholder, let's fill that instead of creating a new one
    var placeholder = values?.FirstOrDefault() as IPlaceholder;

    // multiSelect is true only without a placeholder, so filling a placeholder allows one chosen
    // image.
    var results = await AiImageDialog.ShowDialogAsync(BaseCommand.MainForm.Handle, false, placeholder is null,
                                                      triggeredFrom: TriggeredFromName)
                                     .ConfigureAwait(false);

    try
    {
      await ProcessGenerationResultsAsync(results, placeholder).ConfigureAwait(false);
    }
    finally
    {
      // Disposal runs even when insertion throws or is cancelled.
      results?.Dispose();
    }
  }

  private async Task<string?> ProcessGenerationResultsAsync(AiImageResults results,
    IPlaceholder? placeholder = null, CancellationToken cancellationToken = default)
  {
    // Returns null without switching threads when nothing was chosen or no slide is current.
    if (!results.Any() || ProjectProvider.CurrentSlideBase is not { } slideBase)
    {
      return null;
    }

    cancellationToken.ThrowIfCancellationRequested();

    IList<IShape> shapes;

    // Shapes are created on the main thread; later awaits use ConfigureAwait(true) to stay on it.
    await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

    if (placeholder is not null)
    {
      shapes = await AddPicturesAsync(results, placeholder, cancellationToken).ConfigureAwait(true);
    }
    else
    {
      // The selection is read before the new pictures are added, and the pictures are then grouped
      // relative to that shape.
      var selectedShape = slideBase.HighestSelectedShape;

      shapes = await AddPicturesAsync(results, null, cancellationToken).ConfigureAwait(true);

      // Add the images to the group
      slideBase.AddShapesToGroup(shapes, selectedShape);
    }

    // Force refresh the slide if we were editing
    if (BaseCommand.SlideView is { Visible: true } slideView)
    {
      (slideView.ParentForm as MainFormBase)?.UpdateEditingContext(true);
    }

    // With three inserted images, this returns the key of the first one created; with none, it
    // returns null.
    return shapes.Count > 0 ? shapes[0].UniqueKey : null;
  }

  /// <inheritdoc />
  protected override void OnUpdate()
  {
    // Enabled only while a slide is being edited, and shown only when the subscription feature is
    // available.
    Enabled = BaseCommand.EditingSlide;
    Visible = Features.AiAssistantSubscription.IsAvailable();
  }

  private async Task<IList<IShape>> AddPicturesAsync(AiImageResults results, IPlaceholder? placeholder,
    CancellationToken cancellationToken)
  {
    // All pictures from one run form a single undo step, with the current slide's shapes
    // collection recorded in it.
    using var undoGroup =
      CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.InsertAiImageTransactionName);

    undoGroup.Add(ProjectProvider.CurrentSlide.ActiveShapeManager.Shapes);

    // Cache invalidation for potential issues stays suspended until the method returns and this
    // scope is disposed.
    using var _ = PotentialIssuesProvider.SuspendCacheInvalidation();

    var shapes = new List<IShape>();

    foreach (AiImageResult result in results)
    {
      cancellationToken.ThrowIfCancellationRequested();

      IPictureShape picture;

      if (placeholder is null)
      {
        // Without a placeholder, preloaded bytes become a new project asset; otherwise the picture
        // is built from the decoded image and an optional download URI.
        var bytes = result.PreloadedImageBytes;

        if (bytes is { Length: > 0 })
        {
          var asset = ProjectProvider.CurrentSlideBase.Project.Assets.CreateAsset(
            AssetNameCalculator.CalculateDisplayName(results.FileName),
            result.PreloadedImageBytes,
            u => { u.GenerationData = results.GenerationData;
                     // A non-empty download URL is stored as both the asset's original filename
                     // and its source.
                     if (!string.IsNullOrEmpty(result.DownloadUrl))
                     {
                       u.OriginalFilename = result.DownloadUrl;
                       u.Source = u.OriginalFilename;
                     }
                   });

          picture = ShapeFactory.CreateShape<IPictureShape>(shape =>
            shape.Initialize(ProjectProvider.CurrentSlideBase, asset));
        }
        else
        {
          Uri? downloadUri = null;
          // The URL is trimmed and must parse as absolute; a relative or blank value leaves
          // downloadUri null.
          if (!string.IsNullOrWhiteSpace(result.DownloadUrl) &&
              Uri.TryCreate(result.DownloadUrl.Trim(), UriKind.Absolute, out var parsed))
          {
            downloadUri = parsed;
          }

          picture = ShapeFactory.CreateShape<IPictureShape>(shape =>
            shape.Initialize(ProjectProvider.CurrentSlideBase, result.Image, downloadUri,
              AssetNameCalculator.CalculateDisplayName(results.FileName)));
        }
      }
      else
      {
        // The container is disposed at the end of each loop iteration, after the placeholder
        // picture has been initialized from it.
        using var imageContainer = new ImageContainer(result.Image);

        picture = ShapeFactory.CreateShape<IPictureShape>(shape =>
          shape.Initialize(placeholder, imageContainer, results.FileName));
      }

      // Applies the run's generation data to the picture's asset in every branch, including the
      // placeholder case.
      if (picture.Asset is { } spAsset)
      {
        spAsset.GenerationData = results.GenerationData;
      }

      if (picture.Asset is IMutableAsset mutableAsset)
      {
        var preloadedBytes = result.PreloadedImageBytes;
        // Without preloaded bytes, the asset buffer is read on the thread pool, which leaves the
        // main thread. The next line returns to it before the alt-text call.
        if (preloadedBytes is not { Length: > 0 })
        {
          preloadedBytes = await Task.Run(() => mutableAsset.GetBuffer(), cancellationToken)
            .ConfigureAwait(false);

          await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        }

        // Starts alt-text generation for the asset using its image bytes.
        AiGeneratedImageAltTextHelper.TryStartAssetAltTextForAiGeneratedImage(picture.Asset, preloadedBytes);
      }

      shapes.Add(picture);
    }

    return shapes;
  }

  /// <summary>
  /// Clones each image before disposing the dialog results, so the returned images stay usable. An
  /// empty result set returns early without reaching Dispose.
  /// </summary>
  private static IEnumerable<ImageResult> BuildImageResultsForReturnAndDispose(AiImageResults results)
  {
    if (!results.Any())
    {
      return [];
    }

    var imageResults =
      results.Select(result => new ImageResult(results.FileName, (Image)result.Image.Clone(), results.GenerationData))
             .ToList();
    results.Dispose();

    return imageResults;
  }
}
