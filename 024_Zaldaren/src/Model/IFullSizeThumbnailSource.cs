/*
 * Produces a full-size thumbnail and returns it as an Image.
 */
using System.Drawing;

namespace Zaldaren.Model;

public interface IFullSizeThumbnailSource
{
    Image CreateFullSizeThumbnail();
}
