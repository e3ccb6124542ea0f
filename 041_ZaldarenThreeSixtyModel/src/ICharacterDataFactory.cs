/*
 * Creates the ICharacterData container for one character meta.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterDataFactory
    {
        ICharacterData Create(ICharacterMeta characterMeta);
    }
}
