/*
 * Maps one character id string to another string.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterMap
    {
        string Map(string characterId);
    }
}
