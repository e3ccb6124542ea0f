/*
 * Internal marker asset kinds Image, Video and Audio, valued 0 to 2.
 */
namespace Zaldaren.DataModel.Enums
{
    internal enum MarkerAssetType
    {
        Image,
        Video,
        Audio
    }
}
