/*
 * Web object adding a thumbnail, a zipped local files string and an embed-code flag to its data.
 */
namespace Zaldaren.Design;

public interface IWebObject : IWebObjectData
{
    IImageContainer Thumbnail { get; }
    string ZippedLocalFiles { get; }
    bool UsesEmbedCode { get; }
}
