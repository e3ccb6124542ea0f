/*
 * Lists the ids of all installed characters. Each package file name, without its extension, is
 * passed through the character map. Illustrated ids come from both legacy and current packages,
 * and Union drops duplicates, so a character installed in both formats, or two files mapping to
 * one id, appears once. Nothing is stored here, so each enumeration rereads the paths and maps
 * them again.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class LegacyCharacters : ILegacyCharacters
    {
        private readonly IInstalledCharacters installedCharacters;
        private readonly ICharacterMap characterMap;

        private IEnumerable<string> IllustratedCharacterIds => installedCharacters.LegacyIllustratedCharacterFilePaths
                                                                                  .Select(legacyFilePath => characterMap.Map(Path.GetFileNameWithoutExtension(legacyFilePath)))
                                                                                  .Union(installedCharacters.IllustratedCharacterFilePaths
                                                                                                            .Select(filePath => characterMap.Map(Path.GetFileNameWithoutExtension(filePath))));

        private IEnumerable<string> PhotographicCharacterIds => installedCharacters.PhotographicCharacterFilePaths
                                                                                   .Select(filePath => characterMap.Map(Path.GetFileNameWithoutExtension(filePath)));

        public LegacyCharacters(IInstalledCharacters installedCharacters, ICharacterMap characterMap)
        {
            this.installedCharacters = installedCharacters;
            this.characterMap = characterMap;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<string> GetEnumerator()
        {
            // Photographic ids are merged with Union too, so an id shared across character types
            // is reported once. No work happens until enumeration starts.
            return IllustratedCharacterIds.Union(PhotographicCharacterIds).GetEnumerator();
        }
    }
}
