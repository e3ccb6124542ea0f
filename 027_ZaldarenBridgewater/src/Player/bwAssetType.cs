/*
 * Asset kinds; Unknown is 0, so an unset value means Unknown.
 */
namespace Zaldaren.Bridgewater.Player
{
    public enum bwAssetType
    {
        Unknown,
        Image,
        Video,
        Audio,
        Swf,
        JavaScript,
        SVG,
        Object3d
    }
}
