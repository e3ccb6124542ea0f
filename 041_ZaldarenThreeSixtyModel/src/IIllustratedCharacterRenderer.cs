/*
 * Renders illustrated characters into streams as metafiles or bitmaps, either the head alone or
 * the full figure with a pose and crop type.
 */
using System.IO;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IIllustratedCharacterRenderer
    {
        Stream RenderHeadMetafile(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective);
        Stream RenderMetafile(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType);
        /// <summary>
        /// The bitmap variants take a maxDimension int that the metafile variants do not take.
        /// </summary>
        Stream RenderHeadBitmap(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective, int maxDimension);
        Stream RenderBitmap(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType, int maxDimension);
    }
}
