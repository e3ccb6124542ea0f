/*
 * Turns a character id and a crop type into rendered bytes.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ICharacterMetaRenderer
    {
        byte[] Render(string characterId, CropType cropType);
    }
}
