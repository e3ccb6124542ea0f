/*
 * Serves a photographic character's pose image, either as it is stored or cut to a headshot or
 * torso rectangle and encoded as PNG. Render works on the full-size pose image and its Headshot or
 * Torso rectangle. RenderThumbnail works on the thumbnail image and its thumbnail rectangles. Both
 * methods pick the pose by an ordinal id match, and LINQ First throws if no pose matches. A crop
 * type other than Full, Headshot or Torso throws ArgumentOutOfRangeException.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Characters.Rendering.Internal
{
    internal sealed class PhotographicCharacterRenderer : IPhotographicCharacterRenderer
    {
        private readonly ICharacterLibrary characterLibrary;
        private readonly ICharacterCreator characterCreator;

        public PhotographicCharacterRenderer(ICharacterLibrary characterLibrary, ICharacterCreator characterCreator)
        {
            this.characterLibrary = characterLibrary;
            this.characterCreator = characterCreator;
        }

        public Stream Render(string characterId, string poseId, CropType cropType)
        {
            var photographicCharacter = CreateCharacter(characterId);
            // The pose is chosen before OpenRead, so a missing id throws before the character's
            // data is opened.
            var selectedPose = photographicCharacter.Poses.First(pose => pose.Id.Equals(poseId, StringComparison.Ordinal));
            using (photographicCharacter.OpenRead())
            {
                // A Full crop copies the stored bytes unchanged and does not decode or re-encode
                // them.
                if (cropType == CropType.Full)
                {
                    using (var poseStream = photographicCharacter.GetStream(selectedPose))
                    {
                        var fullBodyStream = new NativeMemoryStream();
                        var succeeded = false;
                        try
                        {
                            // The bytes are copied into a stream the caller owns, because the pose
                            // stream is disposed when the using block ends.
                            poseStream.CopyTo(fullBodyStream);
                            fullBodyStream.Position = 0;

                            succeeded = true;
                            return fullBodyStream;
                        }
                        finally
                        {
                            if (!succeeded)
                            {
                                fullBodyStream.Dispose();
                            }
                        }
                    }
                }

                // Opens the same pose's image again, this time to crop it.
                using (var poseStream = photographicCharacter.GetStream(photographicCharacter.Poses.First(pose => pose.Id.Equals(poseId, StringComparison.Ordinal))))
                {
                    Rectangle cropRectangle;
                    switch (cropType)
                    {
                        case CropType.Headshot:
                            cropRectangle = selectedPose.Headshot;
                            break;
                        case CropType.Torso:
                            cropRectangle = selectedPose.Torso;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(cropType));
                    }
                    // The crop runs inside the using block so that the pose stream stays open
                    // while GDI+ decodes it.
                    return GetCroppedImageStream(cropRectangle, poseStream);
                }
            }
        }

        public Stream RenderThumbnail(string characterId, string poseId, CropType cropType)
        {
            var photographicCharacter = CreateCharacter(characterId);
            // The pose id must match exactly, including case, because the comparison is ordinal.
            var selectedPose = photographicCharacter.Poses.First(pose => pose.Id.Equals(poseId, StringComparison.Ordinal));
            using (photographicCharacter.OpenRead())
            using (var poseStream = photographicCharacter.GetThumbnailStream(selectedPose))
            {
                if (cropType == CropType.Full)
                {
                    var fullBodyStream = new NativeMemoryStream();
                    var succeeded = false;
                    try
                    {
                        // A Full thumbnail is returned as the stored thumbnail bytes, copied into
                        // a new stream.
                        poseStream.CopyTo(fullBodyStream);
                        fullBodyStream.Position = 0;

                        succeeded = true;
                        return fullBodyStream;
                    }
                    finally
                    {
                        if (!succeeded)
                        {
                            fullBodyStream.Dispose();
                        }
                    }
                }

                Rectangle cropRectangle;
                switch (cropType)
                {
                    case CropType.Headshot:
                        // The thumbnail rectangles are separate from the full-size ones, since
                        // they apply to the smaller image.
                        cropRectangle = selectedPose.HeadshotThumbnail;
                        break;
                    case CropType.Torso:
                        cropRectangle = selectedPose.TorsoThumbnail;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(cropType));
                }
                return GetCroppedImageStream(cropRectangle, poseStream);
            }
        }

        /// <summary>
        /// Copies the rectangle at 1:1 in pixel units to the origin of a new bitmap of the same
        /// size. Example: a crop at (120,40) of size 200×250 gives a 200×250 image whose pixel
        /// (0,0) is source pixel (120,40).
        /// </summary>
        private static Stream GetCroppedImageStream(Rectangle cropRectangle, Stream sourceStream)
        {
            using (var source = Image.FromStream(sourceStream))
            using (var cropped = new Bitmap(cropRectangle.Width, cropRectangle.Height))
            using (var graphics = Graphics.FromImage(cropped))
            {
                graphics.DrawImage(source, new RectangleF(PointF.Empty, cropRectangle.Size), cropRectangle, GraphicsUnit.Pixel);

                var pngStream = new NativeMemoryStream();
                var succeeded = false;
                try
                {
                    cropped.Save(pngStream, ImageFormat.Png);
                    pngStream.Position = 0;

                    succeeded = true;
                    return pngStream;
                }
                finally
                {
                    if (!succeeded)
                    {
                        pngStream.Dispose();
                    }
                }
            }
        }

        private IPhotographicCharacter CreateCharacter(string characterId)
        {
            // The cast throws InvalidCastException if the created character does not implement
            // IPhotographicCharacter.
            return (IPhotographicCharacter)characterCreator.Create(characterLibrary.Metas.SingleById(characterId));
        }
    }
}
