/*
 * The base configuration data: a character id and its CharacterType.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterConfiguration
    {
        CharacterType CharacterType { get; }
        string CharacterId { get; }
    }
}
