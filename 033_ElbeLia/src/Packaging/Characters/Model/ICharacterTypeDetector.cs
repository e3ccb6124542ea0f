/*
 * Determines the character type from a directory path.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

internal interface ICharacterTypeDetector
{
    CharacterType Detect(string directoryPath);
}
