/*
 * Builds a character configuration from an import source through a single Create call.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Import.Common.Characters;

internal interface IConfigurationFactory
{
    ICharacterConfiguration Create(IImportSource importSource);
}
