/*
 * Renders characters to byte arrays through Tasks. The four illustrated methods take the same
 * parameters as those of IIllustratedCharacterRenderer, and the three-argument RenderAsync and
 * RenderThumbnailAsync match IPhotographicCharacterRenderer. RenderAsync is overloaded by arity:
 * two arguments, character id and crop type, select the form without a pose.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IRpcRendererHelper
{
    Task<byte[]> RenderAsync(string characterId, CropType cropType);

    Task<byte[]> RenderHeadMetafileAsync(string characterId, IllustratedCharacterExpression expression,
        IllustratedCharacterPerspective perspective);

    Task<byte[]> RenderMetafileAsync(string characterId, IllustratedCharacterExpression expression,
        IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType);

    Task<byte[]> RenderHeadBitmapAsync(string characterId, IllustratedCharacterExpression expression,
        IllustratedCharacterPerspective perspective, int maxDimension);

    Task<byte[]> RenderBitmapAsync(string characterId, IllustratedCharacterExpression expression,
        IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType,
        int maxDimension);

    Task<byte[]> RenderAsync(string characterId, string poseId, CropType cropType);

    Task<byte[]> RenderThumbnailAsync(string characterId, string poseId, CropType cropType);
}
