/*
 * Turns a character meta description into an ICharacter instance.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterCreator
    {
        ICharacter Create(ICharacterMeta characterMeta);
    }
}
