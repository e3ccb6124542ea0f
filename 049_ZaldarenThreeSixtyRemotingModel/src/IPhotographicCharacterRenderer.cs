/*
 * Renders photographic characters to byte arrays, at full size or as a thumbnail, with the pose
 * named by a string id.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IPhotographicCharacterRenderer
    {
        byte[] Render(string characterId, string poseId, CropType cropType);

        byte[] RenderThumbnail(string characterId, string poseId, CropType cropType);
    }
}
