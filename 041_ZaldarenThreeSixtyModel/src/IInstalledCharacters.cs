/*
 * Lists installed character file paths by kind (legacy, illustrated and photographic), plus the
 * thumbnails path and the package file path for each meta.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IInstalledCharacters
    {
        IEnumerable<string> LegacyIllustratedCharacterFilePaths { get; }
        IEnumerable<string> IllustratedCharacterFilePaths { get; }
        IEnumerable<string> PhotographicCharacterFilePaths { get; }
        string ThumbnailsFilePath { get; }

        string GetPackageFilePath(ICharacterMeta characterMeta);
    }
}
