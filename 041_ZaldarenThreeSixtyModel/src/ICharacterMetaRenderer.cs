/*
 * Renders a character, chosen by id and crop type, into a stream.
 */
using System.IO;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterMetaRenderer
    {
        Stream Render(string characterId, CropType cropType);
    }
}
