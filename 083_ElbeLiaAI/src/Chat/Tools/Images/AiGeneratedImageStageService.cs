/*
 * Places AI-generated image bytes into the design model in one of three ways. It can insert a new
 * picture through the insert-AI-image command, replace an existing changeable picture in place, or
 * give a marker with no embedded image its first image asset. Shape ids are resolved through the
 * project model helper, and a marker holding an image asset resolves to its inner picture. The
 * replacement paths switch to the main thread and wrap their edits in an undo grouping. They then
 * record the resulting asset GUID on the matching iteration in the shared
 * EditImageIterationService, taking generation data from the caller or from that iteration.
 */
using Design = Zaldaren.Design;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Drawing;
using Zaldaren.Design.Properties;
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.ProjectModel;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.Images
{
    /// <summary>
    /// UI-thread Storyline operations used while applying AI-generated images.
    /// </summary>
    internal sealed class AiGeneratedImageStageService : IAiGeneratedImageStageService
    {
        /// <summary>
        /// Used only by the replacement paths, to move onto the main thread before the model is
        /// edited; the insert path does not switch threads itself.
        /// </summary>
        private readonly JoinableTaskFactory joinableTaskFactory;
        /// <summary>
        /// Shared iteration store. It supplies fallback generation data and receives the synced
        /// picture asset GUID after each insert or replacement.
        /// </summary>
        private readonly EditImageIterationService editImageIterationService;
        private readonly ProjectModelHelper projectModelHelper;
        private readonly IStorylineContext storylineContext;

        public AiGeneratedImageStageService(
            JoinableTaskFactory joinableTaskFactory,
            EditImageIterationService editImageIterationService,
            ProjectModelHelper projectModelHelper,
            IStorylineContext storylineContext)
        {
            this.joinableTaskFactory = joinableTaskFactory;
            this.editImageIterationService = editImageIterationService;
            this.projectModelHelper = projectModelHelper;
            this.storylineContext = storylineContext;
        }
        /// <summary>
        /// A marker whose media is an image resolves to its inner picture. Any other shape,
        /// including a marker without image media, falls through to a direct cast, so a marker that
        /// is not itself an IPictureShape yields null.
        /// </summary>
        public IPictureShape? TryResolvePictureFromShape(IShape? shape)
        {
            if (shape is null)
            {
                return null;
            }

            if (shape is IMarkerShape marker &&
                TryGetMarkerEmbeddedImagePicture(marker, out var markerPicture))
            {
                return markerPicture;
            }

            return shape as IPictureShape;
        }

        /// <summary>
        /// Returns the new shape id, or null when the command produced none. A null or empty
        /// iterationKey still inserts the picture but links no iteration.
        /// </summary>
        public async Task<string?> InsertPictureAndLinkIterationAsync(
            string? iterationKey,
            byte[] imageBytes,
            string? imageDownloadUrl,
            AiImageGenerationData generationData,
            CancellationToken cancellationToken = default)
        {
            var shapeId = await ((IAiImageProvider)storylineContext.KnownCommands.InsertAiImage).InsertImageAsync(
                imageBytes,
                imageDownloadUrl,
                generationData,
                cancellationToken).ConfigureAwait(false);

            // An empty id means no shape was inserted, so no iteration is touched.
            if (string.IsNullOrEmpty(shapeId))
            {
                return null;
            }

            editImageIterationService.LinkInsertedShape(projectModelHelper, iterationKey, shapeId);
            return shapeId;
        }

        /// <summary>
        /// Tries two routes in order. The first replaces a changeable picture, including a marker's
        /// embedded picture, in place. The second gives a marker without an embedded image its
        /// first image. A marker that already has an image is taken by the first route and excluded
        /// from the second, so if its picture cannot change the result is false.
        /// </summary>
        public async Task<bool> TryReplacePictureByShapeIdAsync(
            string? iterationId,
            byte[] imageBytes,
            AiImageGenerationData? primaryGenerationData,
            string? replacementImageCustomName,
            string? pictureShapeId,
            CancellationToken cancellationToken = default)
        {
            if (imageBytes is null || imageBytes.Length == 0 || string.IsNullOrWhiteSpace(pictureShapeId))
            {
                return false;
            }

            if (TryGetReplaceableChangePictureByShapeId(pictureShapeId, out var changePicture))
            {
                return await TryReplaceTargetPictureAsync(
                    iterationId,
                    imageBytes,
                    primaryGenerationData,
                    replacementImageCustomName,
                    changePicture,
                    cancellationToken).ConfigureAwait(false);
            }

            if (TryGetMarkerLackingEmbeddedImage(pictureShapeId, out var marker))
            {
                return await TrySetFirstImageOnMarkerAsync(
                    iterationId,
                    imageBytes,
                    primaryGenerationData,
                    replacementImageCustomName,
                    marker,
                    cancellationToken).ConfigureAwait(false);
            }

            return false;
        }

        /// <summary>
        /// Non-changeable shapes are filtered out before counting. One changeable picture selected
        /// together with other shapes therefore still succeeds, while zero or two changeable
        /// pictures, or no current slide, return false with picture null.
        /// </summary>
        public bool TryGetSingleSelectedReplaceablePicture(out IChangePicture picture)
        {
            picture = null;

            var selectedShapes = storylineContext.CurrentSlideBase?.SelectedShapes
                .Where((s) => s is IChangePicture { CanChange: true })
                .ToList();

            if (selectedShapes is null || selectedShapes.Count != 1)
            {
                return false;
            }

            picture = (IChangePicture)selectedShapes[0];
            return true;
        }

        /// <summary>
        /// Accepts either a marker itself or a marker picture, whose owning Marker is checked
        /// instead. Plain pictures give false.
        /// </summary>
        public bool IsMarkerWithoutEmbeddedImage(IChangePicture changePicture)
        {
            var marker = changePicture as IMarkerShape;
            if (marker is null && changePicture is IMarkerPicture markerPicture)
            {
                marker = markerPicture.Marker;
            }

            return marker is not null && !TryGetMarkerEmbeddedImagePicture(marker, out _);
        }

        public async Task<bool> TryReplaceTargetPictureAsync(
            string? iterationId,
            byte[] imageBytes,
            AiImageGenerationData? primaryGenerationData,
            string? replacementImageCustomName,
            IChangePicture changePicture,
            CancellationToken cancellationToken = default)
        {
            if (imageBytes is null || imageBytes.Length == 0 || changePicture is null || !changePicture.CanChange)
            {
                return false;
            }

            // With an already-cancelled token this throws before any model change is made.
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            var undoName = Zaldaren.Design.Properties.Resources.ChangePictureTransactionName;
            // With no project the grouping is null and the edit runs without undo recording.
            // Otherwise the picture is registered before it changes, and the grouping closes at
            // method end, after notification and GUID sync.
            using var updateGrouping = storylineContext.Project?.UndoManager.BeginUndoGrouping(undoName);

            updateGrouping?.Add(changePicture);

            // The stream stays open for the whole method because an Image created by
            // Image.FromStream needs its stream for its lifetime.
            using var stream = new MemoryStream(imageBytes);
            using var replacementInfoImage = new ImageContainer(Image.FromStream(stream));
            // Caller-supplied generation data wins. Without it, the data stored on the iteration
            // is used, and the value is null when neither exists.
            using var replacementInfo = new ReplacementImageInfo(replacementInfoImage, replacementImageCustomName)
            {
                GenerationData = primaryGenerationData
                    ?? editImageIterationService.GetIteration(iterationId)?.GenerationData
            };

            // The current asset reference is cleared first: on the picture itself, or on a
            // marker's inner picture. Other IChangePicture kinds keep theirs until the load.
            if (changePicture is IPictureShape pictureShape)
            {
                pictureShape.Asset = null;
            }
            else if (changePicture is IMarkerShape markerShape && markerShape.Picture is { } markerPicture)
            {
                markerPicture.Asset = null;
            }

            changePicture.LoadFromReplacementImageInfo(replacementInfo);
            storylineContext.NotifyAiGeneratedPictureReplaced(changePicture, replacementInfo, imageBytes);
            // The GUID is read after the load, so the iteration records the new asset; it is null
            // if the picture ends up without one.
            editImageIterationService.SetSyncedPictureAssetGuid(iterationId, changePicture.Asset?.Guid);
            return true;
        }

        /// <summary>
        /// A marker counts as holding an embedded image only when it has media, its media asset has
        /// an image type, and its Picture is non-null. Non-image media, or image media with a null
        /// Picture, gives false.
        /// </summary>
        private static bool TryGetMarkerEmbeddedImagePicture(IMarkerShape marker, out IPictureShape picture)
        {
            picture = null;

            if (!marker.HasMedia || marker.MediaAsset is null || !Zaldaren.Design.AssetTypeCalculator.IsImage(marker.MediaAsset.AssetType))
            {
                return false;
            }

            picture = marker.Picture;
            return picture is not null;
        }

        /// <summary>
        /// Fails for a blank id, an unknown id, or a shape that does not resolve to a changeable
        /// picture.
        /// </summary>
        private bool TryGetReplaceableChangePictureByShapeId(string pictureShapeId, out IChangePicture picture)
        {
            picture = null;

            if (string.IsNullOrWhiteSpace(pictureShapeId))
            {
                return false;
            }

            var shape = projectModelHelper.GetShapeFromId(pictureShapeId);
            if (shape is null)
            {
                return false;
            }

            var resolvedPicture = TryResolvePictureFromShape(shape);
            if (resolvedPicture is not IChangePicture changePicture || !changePicture.CanChange)
            {
                return false;
            }

            picture = changePicture;
            return true;
        }

        /// <summary>
        /// Uses the same embedded-image test, so a marker with image media but a null Picture also
        /// qualifies here.
        /// </summary>
        private bool TryGetMarkerLackingEmbeddedImage(string pictureShapeId, out IMarkerShape marker)
        {
            marker = null;

            if (string.IsNullOrWhiteSpace(pictureShapeId))
            {
                return false;
            }

            if (projectModelHelper.GetShapeFromId(pictureShapeId) is not IMarkerShape resolvedMarker
                || TryGetMarkerEmbeddedImagePicture(resolvedMarker, out _))
            {
                return false;
            }

            marker = resolvedMarker;
            return true;
        }

        /// <summary>
        /// Creates a new asset in the marker's slide asset collection from the bytes, sets it as
        /// the marker's media, then notifies and syncs the GUID. It returns false without changes
        /// when the slide or its assets are missing, or when CreateAsset yields null.
        /// </summary>
        private async Task<bool> TrySetFirstImageOnMarkerAsync(
            string? iterationId,
            byte[] imageBytes,
            AiImageGenerationData? primaryGenerationData,
            string? replacementImageCustomName,
            IMarkerShape marker,
            CancellationToken cancellationToken)
        {
            // Checked before switching threads, so a marker without a slide costs no main-thread
            // hop.
            var assets = marker?.Slide?.Assets;
            if (assets is null)
            {
                return false;
            }

            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            var generationData = primaryGenerationData
                ?? editImageIterationService.GetIteration(iterationId)?.GenerationData;

            var undoName = Zaldaren.Design.Properties.Resources.InsertPictureCommandTransactionName;
            using var updateGrouping = storylineContext.Project?.UndoManager.BeginUndoGrouping(undoName);

            updateGrouping?.Add(marker);

            using (var stream = new MemoryStream(imageBytes))
            using (var image = Image.FromStream(stream))
            {
                // The callback fills generation data and the display name only when they are
                // present; otherwise the asset keeps whatever CreateAsset assigns.
                var asset = assets.CreateAsset(image, (mutable) =>
                {
                    if (generationData is not null)
                    {
                        mutable.GenerationData = generationData;
                    }

                    if (!string.IsNullOrEmpty(replacementImageCustomName))
                    {
                        mutable.CalculateDisplayName(replacementImageCustomName);
                    }
                });

                if (asset is null)
                {
                    return false;
                }

                // Any asset on the existing inner picture is cleared before the marker's media is
                // replaced.
                if (marker.Picture is { } markerPicture)
                {
                    markerPicture.Asset = null;
                }

                marker.UpdateMediaAsset(asset);
            }

            // The marker is resolved again after the media update. Notification and GUID sync
            // happen only when it yields a changeable picture, but the method returns true either
            // way. The bytes are decoded a second time because the first image was disposed with
            // the previous block.
            if (TryResolvePictureFromShape(marker) is IChangePicture resolved)
            {
                using (var stream = new MemoryStream(imageBytes))
                using (var image = Image.FromStream(stream))
                using (var replacementInfoImage = new ImageContainer(image))
                using (var replacementInfo = new ReplacementImageInfo(replacementInfoImage, replacementImageCustomName)
                {
                    GenerationData = generationData
                })
                {
                    storylineContext.NotifyAiGeneratedPictureReplaced(resolved, replacementInfo, imageBytes);
                }

                editImageIterationService.SetSyncedPictureAssetGuid(iterationId, resolved.Asset?.Guid);
            }

            return true;
        }
    }
}
