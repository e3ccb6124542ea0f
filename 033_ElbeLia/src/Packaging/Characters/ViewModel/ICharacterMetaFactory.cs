/*
 * Creates character metadata from a character.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.ViewModel;

internal interface ICharacterMetaFactory
{
    ICharacterMeta Create(ICharacter character);
}
