namespace Zaldaren.Model;

/// <summary>
/// Marks a node whose thumbnail is not shown where thumbnails of nodes are listed (the Word
/// translation export leaves its preview image out).
/// </summary>
public interface ISuppressedThumbnailSource
{
}
