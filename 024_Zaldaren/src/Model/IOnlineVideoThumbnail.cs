/*
 * A thumbnail's URL, pixel width and height, a time as a string, and its Image.
 */
using System.Drawing;

namespace Zaldaren.Model;

public interface IOnlineVideoThumbnail
{
    string Url { get; }

    int Width { get; }

    int Height { get; }

    string Time { get; }

    Image Image { get; }
}
