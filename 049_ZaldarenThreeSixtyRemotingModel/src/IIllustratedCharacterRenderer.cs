/*
 * Renders illustrated characters to byte arrays synchronously, either as metafiles or as bitmaps.
 * The head variants take only expression and perspective, while the full-figure variants add pose
 * and crop type. Only the bitmap variants add an int maxDimension.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IIllustratedCharacterRenderer
    {
        byte[] RenderHeadMetafile(
            string characterId,
            IllustratedCharacterExpression expression,
            IllustratedCharacterPerspective perspective);

        byte[] RenderMetafile(
            string characterId,
            IllustratedCharacterExpression expression,
            IllustratedCharacterPose pose,
            IllustratedCharacterPerspective perspective,
            CropType cropType);

        byte[] RenderHeadBitmap(
            string characterId,
            IllustratedCharacterExpression expression,
            IllustratedCharacterPerspective perspective,
            int maxDimension);

        byte[] RenderBitmap(
            string characterId,
            IllustratedCharacterExpression expression,
            IllustratedCharacterPose pose,
            IllustratedCharacterPerspective perspective,
            CropType cropType,
            int maxDimension);
    }
}
