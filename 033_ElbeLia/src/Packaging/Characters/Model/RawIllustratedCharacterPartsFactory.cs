/*
 * Creates raw illustrated-part indexes for a directory, passing the file system, name parser and
 * part factory on to the new instance.
 */
using Zaldaren.Doubles.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

internal sealed class RawIllustratedCharacterPartsFactory : IRawIllustratedCharacterPartsFactory
{
    public IRawIllustratedCharacterParts Create(IFileSystem fileSystem,
        IIllustratedCharacterFileNameParser illustratedCharacterFileNameParser,
        IIllustratedCharacterPartFactory illustratedCharacterPartFactory, string directoryPath)
    {
        // The new instance scans the directory in its constructor, so file system and parsing
        // errors surface from this call.
        return new RawIllustratedCharacterParts(fileSystem, illustratedCharacterFileNameParser,
            illustratedCharacterPartFactory, directoryPath);
    }


}
