/*
 * Produces a string name from a character configuration.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Import.Common.Characters;

internal interface INameFactory
{
    string Create(ICharacterConfiguration characterConfiguration);
}
