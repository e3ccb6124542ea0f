/*
 * Contract for placing AI generated images on the stage: inserting a picture linked to an
 * iteration key, or replacing an existing picture either by shape id or through an IChangePicture
 * target.
 */
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Shapes;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Images;

internal interface IAiGeneratedImageStageService
{
   IPictureShape? TryResolvePictureFromShape(IShape shape);

   Task<string?> InsertPictureAndLinkIterationAsync(
      string iterationKey,
      byte[] imageBytes,
      string? imageDownloadUrl,
      AiImageGenerationData? generationData,
      CancellationToken cancellationToken = default);

   Task<bool> TryReplacePictureByShapeIdAsync(
       string iterationId,
       byte[] imageBytes,
       AiImageGenerationData primaryGenerationData,
       string replacementImageCustomName,
       string pictureShapeId,
       CancellationToken cancellationToken = default);

   /// <summary>
   /// Read picture only when this returns true; that value can then go to
   /// IsMarkerWithoutEmbeddedImage and TryReplaceTargetPictureAsync.
   /// </summary>
   bool TryGetSingleSelectedReplaceablePicture(out IChangePicture picture);

   bool IsMarkerWithoutEmbeddedImage(IChangePicture changePicture);

   Task<bool> TryReplaceTargetPictureAsync(
       string iterationId,
       byte[] imageBytes,
       AiImageGenerationData primaryGenerationData,
       string replacementImageCustomName,
       IChangePicture changePicture,
       CancellationToken cancellationToken = default);
}
